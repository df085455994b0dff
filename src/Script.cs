/*
 * Gives game scripts one static API for driving the running game: combat checks, saves, barks,
 * quests, GUI, cutscenes, objects, spawning, karma, player, camera, effects, actors and dialogue.
 * Most methods turn a string name into a scene object through the Game.Instance lookups (GetActor,
 * GetHelper, GetObject), return quietly when the lookup finds nothing, and then call a singleton
 * manager or controller. The nested classes call each other: karma stores its counters as quest
 * helper states, cutscene.playCutscene goes through camera.cameraFollowTrack, and camera checks
 * dialogue.isDialogue. Static state is kept in a few places: the cutscene flag and voiceover
 * source, the player overlap buffer, two actor flags and the shared dialogue choice counter.
 */
using Lean;
using NavMeshExtension;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

/// <summary>
/// Nested static classes are named in lower case and are used like namespaces, so calls read as
/// Script.actor.kill or Script.quest.setQuestState. Methods that are shared, such as getHelper, sit
/// directly on Script and are reused by every nested class.
/// </summary>
public static class Script
{
    /// <summary>
    /// Counts the attackers of each ally and reports true as soon as the total is above zero. An AI
    /// that attacks two allies is counted twice, but that does not change the result.
    /// </summary>
    public static bool isCombat()
    {
        int activeAttackers = 0;
        for (int i = 0; i < Game.Instance.allies.Count; i++)
        {
            PawnController pawn = Game.Instance.allies[i];
            // Attackers that are not AIControllers are skipped, and so are dead ones, ones whose
            // GameObject is inactive, and ones not switched into the current world. A dormant or
            // hidden enemy that still sits in an attackers map therefore does not keep combat
            // active.
            foreach (KeyValuePair<Actor, float> attacker in pawn.attackers)
            {
                AIController ai = attacker.Key as AIController;
                if (ai == null)
                    continue;
                if (ai.isDead)
                    continue;
                if (!ai.gameObject.activeSelf)
                    continue;
                if (!ai.switchedInThisWorld)
                    continue;
                activeAttackers++;
            }
        }
        // The count is only compared against zero, so one valid attacker is enough to report
        // combat.
        if (activeAttackers > 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// The autosave and quicksave calls differ only in the slot they pass. Both pass true as the
    /// second SaveOnSlot argument.
    /// </summary>
    public static void autosave()
    {
        Game.SaveOnSlot(VikingSerialization.SaveSlot.AutoSave, true);
    }

    public static void quicksave()
    {
        Game.SaveOnSlot(VikingSerialization.SaveSlot.QuickSave, true);
    }

    /// <summary>
    /// The name-based overload looks the actor up by name. It forwards with callRPC and
    /// visibleSideMessage set to false, so the side message stays hidden. If the name is not found,
    /// the actor-based overload gets null and returns the duration unchanged.
    /// </summary>
    public static float showBark(string actorName, int textID, float duration = 2f,
        VoiceoverManager.Priority priority = VoiceoverManager.Priority.High)
    {
        return showBark(Game.Instance.GetActor(actorName), textID, duration, false, false, priority);
    }

    /// <summary>
    /// Shows a bark line over an actor, starts its voiceover, and returns how long the bark lasts,
    /// so callers can wait that long. The returned duration depends on which guard stops first: 0
    /// while a dialogue is visible, the argument unchanged when there is no infobar or actor, and
    /// otherwise the voiceover or clip length.
    /// </summary>
    public static float showBark(Actor actor, int textID, float duration = 2f, bool callRPC = false,
        bool visibleSideMessage = false, VoiceoverManager.Priority priority = VoiceoverManager.Priority.High,
        Queue<GuiBark.BarkInfo> queueBark = null, bool canQueueBark = true, bool showPortrait = true)
    {
        // Barks are suppressed while the dialogue window is on screen. The zero returned lets a
        // caller that waits on the result continue at once.
        if (DialogueController.Instance && DialogueController.Instance.visible)
        {
            return 0f;
        }

        // If either the InfobarController singleton or the actor is missing, no bark is shown and
        // the caller's duration comes back as it was passed in.
        if (InfobarController.Instance && actor)
        {
            float voiceoverDuration = VoiceoverManager.GetVoiceoverDuration(textID);
            // A known voiceover length replaces the requested duration. For example, a default of
            // 2 with a voiceover of 3.4 gives 3.4, while a voiceover length of 0 keeps the 2.
            duration = voiceoverDuration == 0f ? duration : voiceoverDuration;
            // Audio is started only if the infobar accepted the bark. When ShowBarkBar refuses it,
            // nothing plays and the duration worked out above is still returned.
            if (InfobarController.Instance.ShowBarkBar(actor, textID, duration, visibleSideMessage, queueBark,
                canQueueBark, showPortrait))
            {
                // The voiceover is attached to the actor's transform, so it is positioned at the
                // speaker.
                AudioSource source = VoiceoverManager.PlayVoiceover(textID, actor.transform, priority,
                    VoiceoverManager.VoiceoverType.Bark);
                if (source && source.clip)
                {
                    // The clip can be longer than the looked-up length. Taking the maximum means
                    // reverb suppression and the returned wait cover the whole clip: 3.4 against a
                    // clip of 3.6 gives 3.6.
                    duration = Mathf.Max(duration, source.clip.length);
                    // Reverb zones are switched off for exactly the bark length computed on the
                    // line above, so this call must stay after that line.
                    Game.Instance.DisableReverbZonesForTime(duration);
                    // The source gets a fixed set of playback settings for barks: no looping,
                    // default priority 128, normal pitch, centred pan, half reverb mix and no
                    // Doppler shift.
                    source.playOnAwake = false;
                    source.loop = false;
                    source.priority = 128;
                    source.pitch = 1f;
                    source.panStereo = 0f;
                    source.reverbZoneMix = 0.5f;
                    source.dopplerLevel = 0f;

                    // A low-pass filter is tuned only when the voiceover source carries one.
                    // Without it the bark plays unfiltered.
                    AudioLowPassFilter lowPass = source.GetComponent<AudioLowPassFilter>();
                    if (lowPass)
                    {
                        lowPass.enabled = true;
                        lowPass.lowpassResonanceQ = 1f;
                        // A new cutoff curve is built on every bark and replaces the filter's
                        // previous curve. Its three keys are fixed values that run from the start
                        // of the curve to its end.
                        AnimationCurve cutoffCurve = new AnimationCurve();
                        cutoffCurve.AddKey(new Keyframe(0f, 1f, 0.0011236668f, 0.0011236668f));
                        cutoffCurve.AddKey(new Keyframe(0.3f, 0.6f, -2.112679f, -2.112679f));
                        cutoffCurve.AddKey(new Keyframe(1f, 0.1f, 0f, 0f));
                        lowPass.customCutoffCurve = cutoffCurve;
                    }
                }
            }
        }
        // This one return covers every branch except the dialogue-visible early exit.
        return duration;
    }

    public static class input
    {
        /// <summary>
        /// Passes straight through to VInput, so scripts can clear held input without referring to
        /// VInput themselves.
        /// </summary>
        public static void resetInput()
        {
            VInput.ResetInput();
        }
    }

    /// <summary>
    /// Thin wrappers over QuestManager.Instance. Quests are addressed by string name, and states
    /// are plain integers whose meaning is defined per quest.
    /// </summary>
    public static class quest
    {
        public static int getQuestState(string name)
        {
            return QuestManager.Instance.GetQuestState(name);
        }

        public static int getQuestHelperState(string name)
        {
            return QuestManager.Instance.GetQuestHelperState(name);
        }

        public static bool hasQuestHelper(string name)
        {
            return QuestManager.Instance.HasQuestHelper(name);
        }

        /// <summary>
        /// Changes a quest's state, shows the caption for the new state first, and then notifies
        /// the journal. The caption is chosen before SetQuestState runs, so q.state still holds the
        /// old value when it is compared.
        /// </summary>
        public static void setQuestState(string name, int state)
        {
            Quest q = QuestManager.Instance.GetQuest(name);
            // A caption appears only if the caption GUI exists, the quest was found, the state
            // really changes and the quest defines info for the target state. Setting the same
            // state twice shows nothing the second time.
            if (GuiScreenCaption.Instance && q != null && q.state != state)
            {
               QuestStateInfo qi = q.GetQuestStateInfo(state);
                if (qi != null)
                {
                    GuiScreenCaption.Instance.DisplayMessage(GuiScreenCaption.DisplayType.TwoLines, 18869, qi.text._key,
                        3.0f, GuiScreenCaption.AnimationType.SideFade, 0, null);
                }
            }
            // The state is stored whether or not a caption was shown.
            QuestManager.Instance.SetQuestState(name, state);
            GuiJournal.Instance.notifyQuestStateChanged(q);
        }

        /// <summary>
        /// Stores the state without a caption and without the journal notification that
        /// setQuestState sends.
        /// </summary>
        public static void setQuestStateNoMessage(string name, int state)
        {          
            QuestManager.Instance.SetQuestState(name, state);
        }

        /// <summary>
        /// Unlike setQuestState, this is guarded against a missing QuestManager, and it always
        /// refreshes the journal with the quest looked up by the same name.
        /// </summary>
        public static void setQuestHelperState(string name, int state)
        {
            if (QuestManager.Instance != null)
            {
                QuestManager.Instance.SetQuestHelperState(name, state);
                Quest q = QuestManager.Instance.GetQuest(name);
                GuiJournal.Instance.notifyQuestStateChanged(q);
            }
        }

        /// <summary>
        /// Shows a "current / max" progress counter on the quick-quest record, but only while quest
        /// id is in the given state. Otherwise the counter for that id is cleared.
        /// </summary>
        public static void setQuestCounter(string id, int state, int current, int max)
        {
            // The counter is keyed by a quest state, so a counter set up for one step disappears
            // by itself once the quest moves on.
            int counterState = QuestManager.Instance.GetQuestState(id);
            GameObject record = GuiMain.Instance.quickQuest.questRecord;
            // With no quick-quest record object, the method does nothing at all, and that includes
            // not clearing the counter.
            if (record == null)
                return;

            if (counterState == state)
            {
                GuiQuestRecord guiRecord = GuiMain.Instance.quickQuest.RecordFor(id);
                if (guiRecord)
                {
                    guiRecord.questProgress.gameObject.SetActive(true);
                    // For example, current 3 and max 5 show "3 / 5". The progress label is
                    // activated first, in case it was hidden.
                    guiRecord.questProgress.text = string.Format("{0} / {1}", current, max);
                    // The pop animation is triggered only for real progress. A counter set up at 0
                    // is shown without it.
                    if (current > 0)
                    {
                        Animator animator = guiRecord.questProgress.GetComponent<Animator>();
                        if (animator)
                        {
                            animator.SetTrigger("pop");
                        }
                    }
                }
                // The progress effect is spawned on the player whenever the state matches, even if
                // no GUI record exists for this id.
                if (Game.Instance.questProgressedFX)
                {
                    FX.Spawn(Game.Instance.questProgressedFX, Game.player.transform, false, true);
                }
            }
            else
            {
                // A state mismatch clears the counter instead of leaving stale numbers on screen.
                clearQuestCounter(id);
            }
        }

        public static void clearQuestCounter(string id)
        {
            GuiMain.Instance.quickQuest.ClearQuestCounter(id);
        }

        /// <summary>
        /// Stores the new state, marks the quest as both failed and completed, and then runs the
        /// shared completion notifications. Because setQuestState runs first, a state caption can
        /// appear before the completion caption.
        /// </summary>
        public static void setQuestFailed(string name, int state)
        {
            setQuestState(name, state);
            Quest q = QuestManager.Instance.GetQuest(name);
            if (q != null)
            {
                // The debug entry is logged only on the first completion. Repeated finish or fail
                // calls do not add duplicates. Stack frame 2 is the script that called setQuestFailed.
                if (!q.Completed)
                {
                    q.StoreDebugInfo(2);
                }
                // Failed is set before ShowQuestNotifications runs, because that method picks its
                // caption text from q.Failed.
                q.Failed = true;
                q.Completed = true;
            }
            // This is reached even when q is null, and ShowQuestNotifications then returns without
            // showing anything.
            ShowQuestNotifications(q);
        }

        /// <summary>
        /// Same flow as setQuestFailed, but Failed is not touched. Its current value still decides
        /// which caption ShowQuestNotifications displays.
        /// </summary>
        public static void setQuestFinished(string name, int state)
        {
            setQuestState(name, state);
            Quest q = QuestManager.Instance.GetQuest(name);
            if (q != null)
            {
                if (!q.Completed)
                {
                    q.StoreDebugInfo(2);
                }
                // Completed is set after the debug check, so StoreDebugInfo runs only on the first
                // transition to completed.
                q.Completed = true;
            }
            ShowQuestNotifications(q);
        }

        /// <summary>
        /// Shared tail of the finish and fail calls. It fades the quick-quest record, spawns the
        /// completion effect, and runs QuestManager.PlayQuestCompleted either after the caption or
        /// at once.
        /// </summary>
        private static void ShowQuestNotifications(Quest q, bool noMessage = false)
        {
            if (q == null)
            {
                return;
            }
            GuiQuestRecord guiRecord = GuiMain.Instance.quickQuest.RecordFor(q.id);
            if (guiRecord)
            {
                // The record fades after a 1.5 second delay rather than vanishing, so the final
                // state stays readable for a moment.
                guiRecord.FadeLater(1.5f);
            }
            if (Game.Instance.questCompleteFX)
            {
                FX.Spawn(Game.Instance.questCompleteFX, Game.player.transform, false, true);
            }

            // When a caption is shown, PlayQuestCompleted is passed as the caption callback and
            // runs when the caption finishes. It is called exactly once on either branch.
            if (GuiScreenCaption.Instance && !noMessage)
            {
                GuiScreenCaption.Instance.DisplayMessage(GuiScreenCaption.DisplayType.TwoLines,
                    q.Failed ? 203596 : 18866, q.displayText._key, 4.0f, GuiScreenCaption.AnimationType.SideFade, 
                    0, QuestManager.Instance.PlayQuestCompleted);
            }
            else 
            {
                // Reached when noMessage is set or the caption GUI is missing. PlayQuestCompleted
                // then runs straight away.
                QuestManager.Instance.PlayQuestCompleted();
            }
        }

        /// <summary>
        /// Same as setQuestFinished, except the completion caption is suppressed. The record fade,
        /// the effect and PlayQuestCompleted still happen.
        /// </summary>
        public static void setQuestFinishedNoMessage(string name, int state)
        {
            setQuestState(name, state);
            Quest q = QuestManager.Instance.GetQuest(name);
            if (q != null)
            {
                if (!q.Completed)
                {
                    q.StoreDebugInfo(2);
                }
                q.Completed = true;
            }
            ShowQuestNotifications(q, noMessage: true);
        }

        /// <summary>
        /// Removes the minimap marker attached to the named helper's transform. Nothing happens if
        /// the helper is missing.
        /// </summary>
        public static void destroyQuestInMinimap(string helperName)
        {
            Helper h = Script.getHelper(helperName);
            if (h)
            {
                MiniMapConroller.Instance.DestroyQuestInMinimap(h.transform, null);
            }
        }

        /// <summary>
        /// With the default value, the quest is activated. Pass false to deactivate it.
        /// </summary>
        public static void setQuestActive(string name, bool value = true)
        {
            QuestManager.Instance.SetQuestActive(name, value);
        }

        /// <summary>
        /// A quest that cannot be found counts as not failed.
        /// </summary>
        public static bool isQuestFailed(string name)
        {
            Quest q = QuestManager.Instance.GetQuest(name);
            if (q != null)
            {
                return q.Failed;
            }
            return false;
        }
    }

    /// <summary>
    /// Wraps in-game GUI calls: captions, the timer, film mode, the boss bar and panel visibility.
    /// Most methods reach their GUI singleton directly, without null checks.
    /// </summary>
    public static class gui
    {
        /// <summary>
        /// The delegate types let scripts hand parameterless callbacks to GUI flows.
        /// </summary>
        public delegate void BossfightResultFunction();

        public delegate void RestartTrialsResultFunction();

        /// <summary>
        /// Poll-style predicate. It returns true while a save is still running. Once saving is done
        /// it invokes the callback, which must be a BossfightResultFunction, and returns false, so
        /// a loop that polls it stops after the callback has run once.
        /// </summary>
        private static bool _waitForSaveAndCall(object o)
        {
            if (VikingSerialization.IsSavingDone())
            {
                (o as Script.gui.BossfightResultFunction)();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns the whole in-game GUI on or off through Game.
        /// </summary>
        public static void enableGui(bool enable)
        {
            Game.Instance.EnabledInGameGui(enable);
        }

        /// <summary>
        /// Text ID overload. Each line is a localization key that DisplayMessage resolves.
        /// </summary>
        public static void displayScreenMessage(GuiScreenCaption.DisplayType displayType, int line1, int line2,
            float duration, GuiScreenCaption.AnimationType animationType = GuiScreenCaption.AnimationType.SideFade, int priority = 0)
        {
            GuiScreenCaption.Instance.DisplayMessage(displayType, line1, line2, duration, animationType,
                priority);
        }

        /// <summary>
        /// Raw string overload, used when the text is already localized or is built by the caller,
        /// as map_entering does.
        /// </summary>
        public static void displayScreenMessage(GuiScreenCaption.DisplayType displayType, string line1, 
            string line2, float duration, GuiScreenCaption.AnimationType animationType = GuiScreenCaption.AnimationType.SideFade,
            int priority = 0)
        {
            GuiScreenCaption.Instance.DisplayMessage(displayType, line1, line2, duration, animationType,
                priority);
        }

        /// <summary>
        /// A textID of -1 means no label, and the timer is shown with an empty message. Any other
        /// ID is localized before the timer starts. The optional callback is handed to the timer
        /// for when it ends.
        /// </summary>
        public static void showTimer(float time, int textID = -1, GuiTimer.OnEndCallback onEndCallback = null)
        {
            string message = string.Empty;
            if (textID != -1)
            {
                message = GFLanguageManager.GetTextValue(textID);
            }
            GuiMain.Instance.guiTimer.ShowTimer(time, message, onEndCallback);
        }

        /// <summary>
        /// The label is localized even when the timer is not visible, but the pause itself only
        /// applies to a visible timer.
        /// </summary>
        public static void pauseTimer(int textID = -1)
        {
            string message = string.Empty;
            if (textID != -1)
            {
                message = GFLanguageManager.GetTextValue(textID);
            }

            // Pausing a hidden timer is skipped, so a script can call this whether or not a timer
            // is running.
            if (GuiMain.Instance.guiTimer.IsVisible())
            {
                GuiMain.Instance.guiTimer.PauseTimer(message);
            }
        }

        /// <summary>
        /// Reads the timer's current value straight from GuiTimer.
        /// </summary>
        public static float currentTimer()
        {
            return GuiMain.Instance.guiTimer.CurrentTimer();
        }

        /// <summary>
        /// Mirrors pauseTimer: an optional localized message, applied only while the timer is
        /// visible.
        /// </summary>
        public static void resumeTimer(int textID = -1)
        {
            string message = string.Empty;
            if (textID != -1)
            {
                message = GFLanguageManager.GetTextValue(textID);
            }
            if (GuiMain.Instance.guiTimer.IsVisible())
            {
                GuiMain.Instance.guiTimer.ResumeTimer(message);
            }
        }

        /// <summary>
        /// Resets the timer unconditionally, with no visibility check.
        /// </summary>
        public static void resetTimer()
        {
            GuiMain.Instance.guiTimer.ResetTimer();
        }

        /// <summary>
        /// Film mode and the infobar are switched in opposite directions: enabling film mode hides
        /// the infobar, and disabling it shows the infobar again, but only when affectInforbar is
        /// set.
        /// </summary>
        public static void setVisibilityFilmMod(bool enabled, bool affectInforbar = false)
        {
            GuiMain.Instance.SetFilmModEnable(enabled);

            if (affectInforbar)
            {
                if (InfobarController.Instance)
                {
                    InfobarController.Instance.gameObject.SetActive(!enabled);
                }
            }
        }

        /// <summary>
        /// Single-line caption with the JumpIn animation and priority 0. The bottom text ID is
        /// still passed along as the second line.
        /// </summary>
        public static void showMessage(int topText, int bottomText, float time)
        {
            displayScreenMessage(GuiScreenCaption.DisplayType.SingleLine, topText, bottomText, time,
                GuiScreenCaption.AnimationType.JumpIn);
        }

        /// <summary>
        /// Looks the actor up by name and forwards it. A missing name forwards null to the boss
        /// bar.
        /// </summary>
        public static void manualBossTarget(string actor, bool enable)
        {
            Actor a = Script.actor.getActor(actor);
            manualBossTarget(a, enable);
        }

        /// <summary>
        /// Points the boss bar at this actor and sets the manual selection flag. Both steps are
        /// skipped when GuiMain is absent.
        /// </summary>
        public static void manualBossTarget(Actor actor, bool enable)
        {
            if (GuiMain.Instance)
            {
                GuiMain.Instance.bossBar.SetActor(actor);
                GuiMain.Instance.bossBar.manualSelectTarget = enable;
            }
        }

        /// <summary>
        /// Shows or hides the party window through GuiMain.
        /// </summary>
        public static void setVisibilityPartyWindow(bool visible)
        {
            GuiMain.Instance.SetPartyWindowEnable(visible);
        }

        /// <summary>
        /// Shows or hides the runes window through GuiMain.
        /// </summary>
        public static void setVisibilityRunesWindow(bool visible)
        {
            GuiMain.Instance.SetRunesWindowEnable(visible);
        }
    }

    /// <summary>
    /// Runs cutscene audio, subtitles, the state flag and object animations. Regular and graphical
    /// cutscenes share _startCutscene and _endCutscene, so both keep the same flag and audio
    /// snapshot.
    /// </summary>
    public static class cutscene
    {
        /// <summary>
        /// The voiceover currently playing for cutscene subtitles. It is kept so that the next line
        /// can stop it.
        /// </summary>
        private static AudioSource s_currentAudioSource;

        /// <summary>
        /// True between _startCutscene and _endCutscene. It can also be set directly through
        /// isCutscene, as camera.cameraTransition does.
        /// </summary>
        private static bool s_isCutscene = false;

        /// <summary>
        /// Public read and write access to the flag. Setting it does not start cutscene audio or
        /// subtitles.
        /// </summary>
        public static bool isCutscene
        {
            get
            {
                return s_isCutscene;
            }
            set
            {
                s_isCutscene = value;
            }
        }

        /// <summary>
        /// Plays an animation on every ObjectAnimator found on the named actor or helper and its
        /// children. An actor with the name wins over a helper with the same name.
        /// </summary>
        public static void playObjectAnimation(string obj, string animation, bool allowReanimation = true)
        {
            GameObject go = null;
            // The helper lookup runs only if no actor carries the name.
            Actor a = Script.actor.getActor(obj);
            if (!a)
            {
                Helper h = Script.getHelper(obj);
                if (h)
                {
                    go = h.gameObject;
                }
            }
            else
            {
                go = a.gameObject;
            }

            if (go != null)
            {
                // GetComponentsInChildren also includes animators on the root object. Each one
                // gets the caller's allowReanimation flag.
                ObjectAnimator[] animators = go.GetComponentsInChildren<ObjectAnimator>();
                for (int i = 0; i < animators.Length; i++)
                {
                    animators[i].PlayAnimation(animation, allowReanimation);
                }
            }
        }

        /// <summary>
        /// Differs from playObjectAnimation in two ways: it only looks at ObjectAnimators on the
        /// object itself, not its children, and it always passes true for reanimation.
        /// </summary>
        public static void playObjectAnimations(string obj, string animation)
        {
            GameObject go = null;
            Actor a = Script.actor.getActor(obj);
            if (!a)
            {
                Helper h = Script.getHelper(obj);
                if (h)
                {
                    go = h.gameObject;
                }
            }
            else
            {
                go = a.gameObject;
            }

            if (go != null)
            {
                ObjectAnimator[] animators = go.GetComponents<ObjectAnimator>();
                for (int i = 0; i < animators.Length; i++)
                {
                    if (animators[i] != null)
                    {
                        animators[i].PlayAnimation(animation, true);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a subtitle line and starts its voiceover. The previous cutscene voiceover is
        /// stopped first, so at most one line speaks at a time.
        /// </summary>
        public static void addCutsceneText(int textID)
        {
            CutsceneSubtitlesController.Instance.AddText(GFLanguageManager.GetTextValue(textID));

            // If this stop were dropped, fast subtitle changes would make lines overlap.
            if (s_currentAudioSource != null)
            {
                s_currentAudioSource.Stop();
            }

            // The voiceover is placed at the isometric camera with normal priority, so its level
            // does not depend on where the speakers stand.
            s_currentAudioSource = VoiceoverManager.PlayVoiceover(textID, Game.Instance.isometricCamera.transform,
                VoiceoverManager.Priority.Normal, VoiceoverManager.VoiceoverType.Dialogue);
        }

        /// <summary>
        /// Common start step. It wipes fading quick-quest records, switches to the cutscene mixer
        /// snapshot with fixed parameters, and raises the flag.
        /// </summary>
        private static void _startCutscene()
        {
            GuiMain.Instance.quickQuest.WipeFadingRecords();
            AudioManager.TransitionToAudioMixerSnapshot("cutscene", 0.0f, -80f);
            s_isCutscene = true;
        }

        /// <summary>
        /// Common end step. It restores the audio mixer over 0.75 seconds and lowers the flag.
        /// </summary>
        private static void _endCutscene()
        {
            AudioManager.Restore(0.75f);
            s_isCutscene = false;
        }

        /// <summary>
        /// Starts subtitles, resets the cursor to normal if Game exists, and then enters the shared
        /// cutscene state. Pair it with endCutscene.
        /// </summary>
        public static void startCutscene()
        {
            CutsceneSubtitlesController.Instance.StartCutsceneSubtitles();
            if (Game.Instance)
            {
                Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
            }
            _startCutscene();
        }

        /// <summary>
        /// Ends subtitles before restoring audio and clearing the flag.
        /// </summary>
        public static void endCutscene()
        {
            CutsceneSubtitlesController.Instance.EndCutsceneSubtitles();
            _endCutscene();
        }

        /// <summary>
        /// Enters cutscene state only if the graphical controller loaded its background and text.
        /// On failure the end callback runs at once with false, so the caller's continuation still
        /// runs.
        /// </summary>
        public static void startGraphicalCutscene(string backgroundPath, string textFilePath,
            CutsceneGraphicalController.OnCutsceneEnd end)
        {
            bool success = CutsceneGraphicalController.Instance.Initialize(backgroundPath, textFilePath, end);
            if (success)
            {
                _startCutscene();
            }
            else
            {
                // The cutscene flag and audio snapshot are never set on this path, so there is
                // nothing to undo.
                end(false);
            }
        }

        /// <summary>
        /// Restores audio and clears the flag before hiding the graphical view.
        /// </summary>
        public static void endGraphicalCutscene()
        {
            _endCutscene();
            CutsceneGraphicalController.Instance.Hide();
        }

        /// <summary>
        /// Restores the mixer over 1.5 seconds but leaves the cutscene flag as it is.
        /// </summary>
        public static void Unmutecutscene()
        {
            AudioManager.Restore(1.5f);
        }

        /// <summary>
        /// Plays the end-game video on the Canvas of the named helper and exits to the main menu
        /// when the video finishes. Every path that cannot play, whether the helper, canvas or
        /// player is missing, exits to the main menu at once.
        /// </summary>
        public static void endGameSequence(string helper, string subtitles)
        {
            Helper h = Script.getHelper(helper);
            // A missing helper exits before the fade at the end is started.
            if (h == null)
            {
                VideoFinished();
                return;
            }
            Canvas c = h.GetComponent<Canvas>();
            if (c)
            {
                c.gameObject.SetActive(true);
                int so = c.sortingOrder;
                c.sortingOrder = so;
                // The video player can sit anywhere below the canvas.
                VideoPlayerController video = c.GetComponentInChildren<VideoPlayerController>();
                if (video)
                {
                    // Subtitles are reloaded only when the player is the subtitle-aware subclass.
                    // A plain VideoPlayerController plays without them.
                    SubtitleVideoPlayer subVid = video as SubtitleVideoPlayer;
                    if (subVid)
                    {
                        subVid.ReloadSubtitles(subtitles);
                    }
                    // The listener is added before Play, so the exit is wired up even if playback
                    // ends quickly.
                    video.onFinish.AddListener(VideoFinished);
                    video.Play();
                }
                else
                {
                    VideoFinished();
                }
            }
            else
            {
                VideoFinished();
            }
            // The fade from black to game runs after the video has been started or the exit
            // requested.
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.0f, 1.0f, null, null);
        }

        /// <summary>
        /// Exit to main menu, called when the end video finishes or cannot play. Both arguments are
        /// passed as true.
        /// </summary>
        private static void VideoFinished()
        {
            Game.Instance.ExitToMainMenu(true, true);
        }

        /// <summary>
        /// Plays a camera track by name at speed 2.5, with no end callback.
        /// </summary>
        public static void playCutscene(string cutsceneName)
        {
            camera.cameraFollowTrack(cutsceneName, null, 2.5f);
        }

        /// <summary>
        /// Returns the Lenght of the first Track in the scene with this name, or -1 when none
        /// matches. For example, a track of 12 seconds returns 12, and an unknown name returns -1.
        /// </summary>
        public static float getCutsceneLenght(string cutsceneName)
        {
            // FindObjectsOfType scans the whole loaded scene on each call and skips inactive
            // objects, so a track on a disabled GameObject is not found.
            Track[] tracks = GameObject.FindObjectsOfType<Track>();
            foreach (Track t in tracks)
            {
                if (t.name == cutsceneName)
                {
                    return t.Lenght;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Helpers for ObjectControllers looked up by name through Game.GetObject. Each method returns
    /// quietly when the object is missing.
    /// </summary>
    public static class obj
    {
        public static ObjectController getObject(string who)
        {
            return Game.Instance.GetObject(who);
        }

        /// <summary>
        /// destroyable is set before Kill, so the object is marked destroyable while Kill runs,
        /// even if it was placed as indestructible.
        /// </summary>
        public static void destroy(string obj)
        {
            ObjectController o = getObject(obj);
            if (o)
            {
                o.destroyable = true;
                o.Kill(null);
            }
        }

        /// <summary>
        /// The object's position and its facing are both copied from the helper.
        /// </summary>
        public static void objectTeleport(string objectName, string inSceneHelperName)
        {
            ObjectController o = getObject(objectName);
            Helper h = null;
            h = Game.Instance.GetHelper(inSceneHelperName);
            if (o == null || h == null)
            {
                return;
            }

            o.TeleportTo(h.transform.position);
            o.transform.forward = h.transform.forward;
        }

        /// <summary>
        /// Interaction and destructibility are switched together, so a non-attackable object cannot
        /// be interacted with either.
        /// </summary>
        public static void makeAttackable(string name, bool attackable)
        {
            ObjectController obj = getObject(name);
            if (obj == null)
            {
                return;
            }

            obj.isInteractable = attackable;
            obj.destroyable = attackable;
        }

        /// <summary>
        /// Name overload. It returns early when the lookup fails and otherwise defers to the
        /// ObjectController overload.
        /// </summary>
        public static void makeInteractable(string objectName, bool interactable = true)
        {
            ObjectController o = getObject(objectName);
            if (o == null)
            {
                return;
            }

            makeInteractable(o, interactable);

        }

        /// <summary>
        /// Sets the interactable flag and recolours every Outline on the object and its children to
        /// match: None hides the highlight and Objects shows it. An object with no outlines only
        /// changes the flag.
        /// </summary>
        public static void makeInteractable(ObjectController o, bool interactable)
        {
            if (o == null)
            {
                return;
            }

            o.isInteractable = interactable;
            Outline[] outline = o.gameObject.GetComponentsInChildren<Outline>();
            if (outline.Length > 0)
            {
                if (!interactable)
                {
                    for (int i = 0; i < outline.Length; i++)
                    {
                        outline[i].color = Outline.OutlineColor.None;
                    }
                }
                else
                {
                    for (int i = 0; i < outline.Length; i++)
                    {
                        outline[i].color = Outline.OutlineColor.Objects;
                    }
                }
            }
        }

        /// <summary>
        /// Sets which world type the object reacts to for interaction.
        /// </summary>
        public static void setInteractType(string objectName, WorldType interactType)
        {
            ObjectController o = getObject(objectName);
            if (o == null)
            {
                return;
            }

            o.interactType = interactType;
        }

        /// <summary>
        /// Forwards the angle and duration to the object's own rotation. The default duration is 1.
        /// </summary>
        public static void RotateObject(string objectName, float angle, float duration = 1f)
        {
            ObjectController o = getObject(objectName);
            if (o)
            {
                o.RotateObject(angle, duration);
            }
        }
    }

    /// <summary>
    /// Creates runtime entities: prefab actors or objects through the LeanPool pool, loot items,
    /// essences and runes, plus a sweep that clears dropped items and blood.
    /// </summary>
    public static class spawn
    {
        /// <summary>
        /// Spawns at a helper, then renames the Actor to objectName so later name lookups can find
        /// it, and revives RPGActors. Spawns without an Actor component are returned as they are.
        /// </summary>
        public static GameObject spawnEntity(string prototype, string objectName, string inSceneHelperName)
        {
            GameObject spawned = spawnEntity(prototype, inSceneHelperName);
            if (spawned)
            {
                Actor actor = spawned.GetComponent<Actor>();
                if (actor)
                {
                    actor.Rename(objectName);
                    if (actor is RPGActor)
                    {
                        RPGActor rpg = actor as RPGActor;
                        // Revive(true) runs on every RPGActor spawned through this overload, even
                        // one that came from the pool alive.
                        rpg.Revive(true);
                    }
                }
            }
            return spawned;
        }

        /// <summary>
        /// Uses the helper's position and rotation. Returns null when the helper is missing.
        /// </summary>
        public static GameObject spawnEntity(string prototype, string inSceneHelperName)
        {
            Helper h = Game.Instance.GetHelper(inSceneHelperName);
            if (h)
            {
                return spawnEntity(prototype, h.transform.position, h.transform.rotation);
            }
            return null;
        }

        /// <summary>
        /// Finds the prefab in the pool first and falls back to a Resources path, so prototype can
        /// be either a pooled prefab name or a resource path. Returns null if neither resolves.
        /// </summary>
        public static GameObject spawnEntity(string prototype, Vector3 pos, Quaternion rot)
        {
            GameObject obj = LeanPool.FindPrefab(prototype);
            if (obj == null)
            {
                obj = Resources.Load(prototype, typeof(GameObject)) as GameObject;
                if (obj == null)
                {
                    return null;
                }
            }
            // Spawning goes through LeanPool, so the GameObject may be a reused pooled instance.
            GameObject go = LeanPool.Spawn(obj, pos, rot);
            if (go != null)
            {
                // The instance is renamed to the prefab's name, so name-based lookups see a stable
                // name.
                go.name = obj.name;
                UnityEngine.AI.NavMeshAgent agent = go.GetComponent<UnityEngine.AI.NavMeshAgent>();
                // Warp moves an active NavMeshAgent's internal position to the spawn point. A
                // disabled agent is skipped.
                if ((agent != null) && (agent.isActiveAndEnabled))
                {
                    agent.Warp(pos);
                }

                // Each spawned Actor gets a fresh GUID from Game and remembers its prototype
                // string.
                Actor actor = go.GetComponent<Actor>();
                if (actor != null)
                {
                    actor.guid = Game.GetSpawnedEntityGuid();
                    actor.prototype = prototype;
                }
            }

            return go;
        }

        /// <summary>
        /// Looks up the item by name and registers it with Items for spawning at the position,
        /// along with count, GUID, rarity, direction and seed. It returns the looked-up item, or
        /// null when the name is unknown.
        /// </summary>
        public static Item spawnItem(string name, uint num, Vector3 position, bool callRPC = true, string guid = "", 
            IItem.DropRarity rarity = IItem.DropRarity.COMMON, Vector3 direction = default(Vector3), int seed = -1)
        {
            var itm = Items.Instance.GetItem(name, true);

            if(itm == null)
            {
                return null;
            }

            Items.Instance.RegisterSpawnItem(name, itm, num, position, guid, rarity, direction, seed);
            return itm;
        }

        /// <summary>
        /// Same registration flow as spawnItem, but the lookup goes to the essence table and
        /// returns a Gem.
        /// </summary>
        public static Gem spawnEssence(string name, uint num, Vector3 position, bool callRPC = true, string guid = "",
            IItem.DropRarity rarity = IItem.DropRarity.COMMON, Vector3 direction = default(Vector3), int seed = -1)
        {
            var itm = Items.Instance.GetEssence(name);

            if (itm == null)
            {
                return null;
            }

            Items.Instance.RegisterSpawnItem(name, itm, num, position, guid, rarity, direction, seed);

            return itm;
        }

        /// <summary>
        /// Forwards to spawnItem with callRPC set to false and the default seed of -1.
        /// </summary>
        public static Item spawnItemSynced(string name, uint num, Vector3 position, bool callRPC = true, string guid = "", 
            IItem.DropRarity rarity = IItem.DropRarity.COMMON, Vector3 direction = default(Vector3))
        {
            return spawnItem(name, num, position, false, guid, rarity, direction);
        }

        /// <summary>
        /// Removes dropped items and gems from the world and then clears all dropped blood.
        /// </summary>
        public static void removeAllDroppedItems(bool callRPC = true)
        {
            // Iterating over a copy keeps the loop valid while _RemoveItem changes droppedItems.
            List<IItem> items = new List<IItem>(Game.Instance.droppedItems);
            for (int i = 0; i < items.Count; i++)
            {
                IItem item = items[i];
                // Items that are neither Item nor Gem are left in place.
                if (!(item is Item) && !(item is Gem))
                    continue;
                // An item is removed only if it has a non-empty guid that IsGuidValid rejects for
                // its instance ID. Items with a valid or empty guid stay.
                if (GuidGenerator.IsGuidValid(item.GetInstanceID(), item.guid)) continue;
                if (item.guid == string.Empty)
                    continue;
                // The item is unregistered from Game before its GameObject goes back to the pool.
                Game.Instance._RemoveItem(item);

                LeanPool.Despawn(item.gameObject, 0, true);
            }

            // Blood is cleared without any filter. The copy keeps the loop valid if
            // RemoveFromScene changes droppedBlood.
            HashSet<Blood> dropped_bloods_copy = new HashSet<Blood>(Game.Instance.droppedBlood);
            foreach (var blood in dropped_bloods_copy)
            {
                blood.RemoveFromScene();
            }
        }


        /// <summary>
        /// Spawns one rune of a given type with identity rotation, marks it dropped and stamps it
        /// with the caller's guid. Nothing happens if RuneManager has no prefab for the type.
        /// </summary>
        public static void spawnRune(Gem.GemType runeType, Vector3 position, bool callRPC = true, string guid = "")
        {
            Gem prop = RuneManager.Instance.GetRune(runeType);

            if (prop == null)
                return;

            Quaternion rot = Quaternion.identity;

            GameObject obj = LeanPool.Spawn(prop, position, rot).gameObject;
            obj.name = prop.gameObject.name;
            // Dropped runs before the guid is assigned, so the guid is set after the gem has
            // entered its dropped state.
            obj.GetComponent<Gem>().Dropped();
            obj.GetComponent<IItem>().guid = guid;
        }

        /// <summary>
        /// Same as the type overload, but the rune is picked at random by RuneManager from the drop
        /// category.
        /// </summary>
        public static void spawnRune(IItem.DropCategory dropCategory, Vector3 position, bool callRPC = true, string guid = "")
        {
            Gem prop = RuneManager.Instance.GetRandomRune(dropCategory);

            if (prop == null)
                return;

            Quaternion rot = Quaternion.identity;

            GameObject obj = LeanPool.Spawn(prop, position, rot).gameObject;
            obj.name = prop.gameObject.name;
            obj.GetComponent<Gem>().Dropped();
            obj.GetComponent<IItem>().guid = guid;
        }
    }

    /// <summary>
    /// Karma counters kept as quest helper states. Each increment does a read, adds one and writes
    /// back through setQuestHelperState, which also refreshes the journal, and then checks the
    /// overall karma value from GameStats.
    /// </summary>
    public static class karma
    {
        /// <summary>
        /// The counter lives in the "mercyCounter" helper state, so it is saved with quest data.
        /// </summary>
        public static int getMercy()
        {
            return Script.quest.getQuestHelperState("mercyCounter");
        }

        /// <summary>
        /// For example, a counter of 4 becomes 5.
        /// </summary>
        public static void increaseMercy()
        {
            int mercy = Script.quest.getQuestHelperState("mercyCounter");
            mercy += 1;
            Script.quest.setQuestHelperState("mercyCounter", mercy);
            // Every call made while karma is at or above 1.0 sends another ANGEL event with the
            // Add operation.
            if (GameStats.ComputeKarma() >= 1.0f)
            {
                ShadowNetwork.SendEvent(ShadowNetwork.EventType.ANGEL, NetworkManager.EventValueOp.Add);
            }
        }

        /// <summary>
        /// Reads the "crueltyCounter" helper state.
        /// </summary>
        public static int getCruelty()
        {
            return Script.quest.getQuestHelperState("crueltyCounter");
        }

        /// <summary>
        /// Increments cruelty the same way as mercy.
        /// </summary>
        public static void increaseCruelty()
        {
            int cruelty = Script.quest.getQuestHelperState("crueltyCounter");
            cruelty += 1;
            Script.quest.setQuestHelperState("crueltyCounter", cruelty);
            // The DEVIL event is sent when karma is at or below -0.95, checked after the
            // increment.
            if (GameStats.ComputeKarma() <= -0.95)
            {
                ShadowNetwork.SendEvent(ShadowNetwork.EventType.DEVIL, NetworkManager.EventValueOp.Add);
            }
        }

        /// <summary>
        /// Reads the "charityCounter" helper state.
        /// </summary>
        public static int getCharity()
        {
            return Script.quest.getQuestHelperState("charityCounter");
        }

        /// <summary>
        /// Increments charity the same way as mercy.
        /// </summary>
        public static void increaseCharity()
        {
            int charity = Script.quest.getQuestHelperState("charityCounter");
            charity += 1;
            Script.quest.setQuestHelperState("charityCounter", charity);
            // The ANGEL event is sent when karma is at or above 0.95, a lower bar than the 1.0
            // used for mercy.
            if (GameStats.ComputeKarma() >= 0.95)
            {
                ShadowNetwork.SendEvent(ShadowNetwork.EventType.ANGEL, NetworkManager.EventValueOp.Add);
            }
        }

        /// <summary>
        /// Reads the "greedCounter" helper state.
        /// </summary>
        public static int getGreed()
        {
            return Script.quest.getQuestHelperState("greedCounter");
        }

        /// <summary>
        /// Increments greed the same way as mercy.
        /// </summary>
        public static void increaseGreed()
        {
            int greed = Script.quest.getQuestHelperState("greedCounter");
            greed += 1;
            Script.quest.setQuestHelperState("greedCounter", greed);
            // The DEVIL event is sent when karma is at or below -1, a lower bar than the -0.95
            // used for cruelty.
            if (GameStats.ComputeKarma() <= -1)
            {
                ShadowNetwork.SendEvent(ShadowNetwork.EventType.DEVIL, NetworkManager.EventValueOp.Add);
            }
        }
    }

    /// <summary>
    /// Player-character queries and actions. Script-facing character names are mapped to scene
    /// object names before lookups.
    /// </summary>
    public static class player
    {
        /// <summary>
        /// Shared 4-slot buffer for isPlayerInArea's overlap query. It avoids an allocation per
        /// call, but at most four overlapping colliders are checked.
        /// </summary>
        static UnityEngine.Collider[] s_nonAllocArray = new Collider[4];

        /// <summary>
        /// Maps the name, then does a linear search of Game.usableActors. An exact string match is
        /// required.
        /// </summary>
        public static bool isPlayerEnabled(string name)
        {
            string playerObj = getPlayerObjectName(name);
            foreach (string usableActor in Game.usableActors)
            {
                if (usableActor == playerObj)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the names that scripts use to object names, for example "archer" to "jasker_meta".
        /// Matching is case-sensitive, and any name without a case is returned unchanged, so an
        /// object name can also be passed straight through.
        /// </summary>
        public static string getPlayerObjectName(string name)
        {
            string playerObjName = name;
            switch (name)
            {
                case ("spirit"):
                    playerObjName = "devourer_meta";
                    break;
                case ("Kalig"):
                    playerObjName = "kalig_meta";
                    break;
                case ("archer"):
                    playerObjName = "jasker_meta";
                    break;
                case ("eria"):
                    playerObjName = "evia_meta";
                    break;
                case ("Zaar"):
                    playerObjName = "zaar_meta";
                    break;
                case ("carissa"):
                    playerObjName = "carissa_meta";
                    break;
                case ("ishkai"):
                    playerObjName = "ishkai_meta";
                    break;
                case ("ironclad"):
                    playerObjName = "ironclad_meta";
                    break;
                case ("sebekan"):
                    playerObjName = "sebekan_meta";
                    break;
                case ("wasp"):
                    playerObjName = "wasp_meta";
                    break;
                case ("Woodman"):
                    playerObjName = "woodman_meta";
                    break;
                case ("darius"):
                    playerObjName = "darius_meta";
                    break;
                case ("falon"):
                    playerObjName = "falon_meta";
                    break;
            }
            return playerObjName;
        }

        /// <summary>
        /// Only texts of the form "#&lt;id&gt;" produce a bark on the current player, and they
        /// return its duration. Any other string returns 2 without showing anything.
        /// </summary>
        public static float addPlayerPopup(string textId, float duration)
        {
            if (textId.StartsWith("#"))
            {
                // The '#' is stripped. "#1234" becomes 1234.
                textId = textId.Remove(0, 1);
                int value;
                // A failed parse leaves value at 0, and the bark is then requested with text ID 0.
                int.TryParse(textId, out value);
                return Script.showBark(Game.player, value, duration);
            }
            return 2;
        }

        /// <summary>
        /// Barks on the first playable actor whose uniqueName matches. If none matches, it returns
        /// 2.0 without showing anything.
        /// </summary>
        public static float addPlayerPopup(string actor, int barkId)
        {
            for (int i = 0; i < Game.playableActors.Length; i++)
            {
                if (Game.playableActors[i].uniqueName == actor)
                {
                    return Script.showBark(Game.playableActors[i], barkId, 2.0f);
                }
            }
            return 2.0f;
        }

        /// <summary>
        /// Tests whether the current player overlaps the helper's BoxCollider, using a physics
        /// overlap query on the "player" layer. A helper without a BoxCollider reports false.
        /// </summary>
        public static bool isPlayerInArea(string areaHelper)
        {
            Helper h = Script.getHelper(areaHelper);
            if (h == null)
                return false;

            BoxCollider boxCollider = h.GetComponent<BoxCollider>();
            if (boxCollider)
            {
                // The box centre is the transform position plus the collider's centre offset.
                Vector3 center = boxCollider.transform.position + boxCollider.center;
                Vector3 size = boxCollider.transform.localScale;
                // The half extents are localScale times size times 0.5. For example, a scale of
                // (2,1,1) with a size of (4,2,2) gives (4,1,1).
                size.x *= boxCollider.size.x * 0.5f;
                size.y *= boxCollider.size.y * 0.5f;
                size.z *= boxCollider.size.z * 0.5f;

                // The mask contains only the "player" layer, so colliders on other layers never
                // count.
                int layerMask = 1 << LayerMask.NameToLayer("player");
                // The query is rotated with the helper, so a turned box is tested at its real
                // orientation. It returns how many of the 4 buffer slots were filled.
                int count = Physics.OverlapBoxNonAlloc(center, size, s_nonAllocArray, boxCollider.transform.rotation, layerMask);

                for(int i = 0; i < count; i++)
                {
                    Collider col = s_nonAllocArray[i];

                    // The hit collider may sit on a child object, so the pawn is found upward in
                    // the hierarchy. Only the active Game.player counts, not the other party
                    // members.
                    PawnController pawn = col.GetComponentInParent<PawnController>();
                    if (pawn && pawn == Game.player)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Bans through PlayerManager, using the mapped object name.
        /// </summary>
        public static void banPlayer(string name)
        {
            string playerObj = getPlayerObjectName(name);
            PlayerManager.SetPlayerBanned(playerObj, true);
        }
    }

    /// <summary>
    /// Drives the single ObjectAnimator placed directly on a named helper. Helpers or animators
    /// that are missing are ignored.
    /// </summary>
    public static class helper
    {
        /// <summary>
        /// Plays the animation with reanimation allowed.
        /// </summary>
        public static void playAnimation(string helperName, string animationName)
        {
            Helper h = getHelper(helperName);
            if (h)
            {
                ObjectAnimator anim = h.GetComponent<ObjectAnimator>();
                if (anim)
                {
                    anim.PlayAnimation(animationName, true);
                }
            }
        }

        /// <summary>
        /// Stops the helper's ObjectAnimator.
        /// </summary>
        public static void stopAnimation(string helperName)
        {
            Helper h = getHelper(helperName);
            if (h)
            {
                ObjectAnimator anim = h.GetComponent<ObjectAnimator>();
                if (anim)
                {
                    anim.StopAnimation();
                }
            }
        }

        /// <summary>
        /// Changes only the loop flag. An animation that is already playing is not restarted.
        /// </summary>
        public static void setLoopAnimation(string helperName, bool loop)
        {
            Helper h = getHelper(helperName);
            if (h)
            {
                ObjectAnimator anim = h.GetComponent<ObjectAnimator>();
                if (anim)
                {
                    anim.loop = loop;
                }
            }
        }
    }

    /// <summary>
    /// Opens shops and handles junk sales. Shop contents come from ShopsManager.LoadShop, and the
    /// camera is set to follow the player while the shop is open.
    /// </summary>
    public static class shop
    {
        /// <summary>
        /// Generic shop. It clears the shop and merchant names and opens the buy screen without
        /// loading a named shop.
        /// </summary>
        public static void startShop(Item.ShopTypeMask shopType)
        {
            Game.Instance.isometricCamera.SetFollower(Game.player.gameObject);
            GuiInventory.Instance.shopName = string.Empty;
            GuiInventory.Instance.merchantName = string.Empty;

            setVisibility(true);
        }

        /// <summary>
        /// Shows or hides the shop buy screen.
        /// </summary>
        public static void setVisibility(bool value)
        {
            GuiMain.Instance.SetShopBuyEnable(value);
        }

        public static void addItemToShop(string name)
        {
        }

        /// <summary>
        /// The names are stored on GuiInventory, and the named shop is loaded before the buy screen
        /// opens, so the screen shows that shop's contents.
        /// </summary>
        public static void startShop(Item.ShopTypeMask shopType, string shopName, string merchantName)
        {
            GuiInventory.Instance.shopName = shopName;
            GuiInventory.Instance.merchantName = merchantName;
            ShopsManager.Instance.LoadShop(shopName);
            Game.Instance.isometricCamera.SetFollower(Game.player.gameObject);
            GuiMain.Instance.SetShopBuyEnable(true);
        }

        /// <summary>
        /// When shopName is null, the value comes from whichever shop was loaded last. Otherwise
        /// the named shop is loaded first.
        /// </summary>
        public static int getJunkItemsSellValue(string shopName = null)
        {
            if (shopName != null)
            {
                ShopsManager.Instance.LoadShop(shopName);
            }
            return ShopsManager.Instance.GetJunkItemsSellValue();
        }

        /// <summary>
        /// Loads the named shop and then sells to it, so the sale uses that shop's terms.
        /// </summary>
        public static void sellJunkItems(string shopName)
        {
            ShopsManager.Instance.LoadShop(shopName);
            ShopsManager.Instance.SellJunkItems();
        }
    }

    /// <summary>
    /// Wraps IsometricCamera and CameraManager: following, pinning, rails, transitions, curves and
    /// shake. Most methods find a target by actor name or helper name and then forward to the
    /// camera.
    /// </summary>
    public static class camera
    {
        /// <summary>
        /// Forces inside state on the first AnimatorZone with this name only.
        /// </summary>
        public static void forceAnimatorZone(string name, bool inside = true)
        {
            foreach (AnimatorZone a in Game.Instance.animatorZones)
            {
                if (a.name == name)
                {
                    a.ForceInside(inside);
                    return;
                }
            }
        }

        /// <summary>
        /// Activates or deactivates the first matching zone's GameObject.
        /// </summary>
        public static void enableAnimatorZone(string name, bool enabled)
        {
            foreach (AnimatorZone a in Game.Instance.animatorZones)
            {
                if (a.name == name)
                {
                    a.gameObject.SetActive(enabled);
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the camera to the named actor. Helpers are not searched here.
        /// </summary>
        public static void cameraMove(string who)
        {
            Actor a = Game.Instance.GetActor(who);
            if (a)
            {
                cameraMove(a.gameObject);
            }
        }

        public static void cameraMove(GameObject o)
        {
            Game.Instance.isometricCamera.Move(o);
        }

        /// <summary>
        /// Goes through CameraManager instead of the isometric camera directly.
        /// </summary>
        public static void cameraGlobalFollow(GameObject follower)
        {
            CameraManager.Instance.SetFollower(follower);
        }

        /// <summary>
        /// Resets the camera through CameraManager around the given follower.
        /// </summary>
        public static void cameraGlobalReset(GameObject follower)
        {
            CameraManager.Instance.CameraReset(follower);
        }

        /// <summary>
        /// Dialogue-style follow. For an actor it follows the DialogueOffset body marker, and for a
        /// helper it falls back to the helper's own object. An actor with the name wins over a
        /// helper.
        /// </summary>
        public static void cameraFollow(string actorName)
        {
            Actor act = Game.Instance.GetActor(actorName);
            if (act)
            {
                // The DialogueOffset marker frames the actor for dialogue rather than its pivot.
                Transform offset = act.GetBodyMarker(Actor.BodyMarker.DialogueOffset);
                _cameraFollow(offset.gameObject);
            }
            else
            {
                Helper hlp = getHelper(actorName);
                if (hlp)
                {
                    _cameraFollow(hlp.gameObject);
                }
            }
        }

        /// <summary>
        /// Like cameraFollow, with an extra offset passed to SetDialogueFollower.
        /// </summary>
        public static void cameraFollowOffset(string who, float offset)
        {
            Actor act = Game.Instance.GetActor(who);
            if (act)
            {
                Transform offs = act.GetBodyMarker(Actor.BodyMarker.DialogueOffset);
                _cameraFollowOffset(offs.gameObject, offset);
            }
            else
            {
                Helper hlp = getHelper(who);
                if (hlp)
                {
                    _cameraFollowOffset(hlp.gameObject, offset);
                }
            }
        }

        public static void cameraFollowOffset(Actor who, float offset)
        {
            if (who)
            {
                Transform offs = who.GetBodyMarker(Actor.BodyMarker.DialogueOffset);
                _cameraFollowOffset(offs.gameObject, offset);
            }
        }

        /// <summary>
        /// Normal, non-dialogue follow with explicit smoothing, offset, rotation speed and a pitch
        /// that defaults to -45. An actor follows its root object, not a body marker.
        /// </summary>
        public static void cameraFollowRaw(string who, float speed, float offset, float rotationSpeed = 1f, float pitch = -45)
        {
            Actor act = Game.Instance.GetActor(who);
            if (act)
            {
                _cameraFollow(act.gameObject, speed, offset, rotationSpeed, pitch);
            }
            else
            {
                Helper hlp = getHelper(who);
                _cameraFollow(hlp.gameObject, speed, offset, rotationSpeed, pitch);
            }
        }

        /// <summary>
        /// Same as the string overload, with the GameObject given directly.
        /// </summary>
        public static void cameraFollowRaw(GameObject go, float speed, float offset, float rotationSpeed = 1f, float pitch = -45)
        {
            _cameraFollow(go, speed, offset, rotationSpeed, pitch);
        }

        /// <summary>
        /// One-argument follow that relies on SetFollower's own defaults.
        /// </summary>
        public static void cameraFollowRaw(GameObject o)
        {
            Game.Instance.isometricCamera.SetFollower(o);
        }

        /// <summary>
        /// The underscore helpers are the common end points used by the public follow methods
        /// above.
        /// </summary>
        public static void _cameraFollow(GameObject o)
        {
            Game.Instance.isometricCamera.SetDialogueFollower(o);
        }

        public static void _cameraFollowOffset(GameObject o, float offset)
        {
            Game.Instance.isometricCamera.SetDialogueFollower(o, offset);
        }

        public static void _cameraFollow(GameObject o, float speed, float offset, float rotationSpeed, float pitch)
        {
            Game.Instance.isometricCamera.SetFollower(o, speed, offset, rotationSpeed, pitch);
        }

        /// <summary>
        /// Follows the player in dialogue mode while a dialogue is active, and in normal mode
        /// otherwise. Nothing happens without a player.
        /// </summary>
        public static void cameraFollowPlayer()
        {
            if (Game.player == null)
                return;

            // This check keeps dialogue framing from being lost when a script calls it during a
            // conversation.
            if (Script.dialogue.isDialogue)
            {
                Game.Instance.isometricCamera.SetDialogueFollower(Game.player.gameObject);
            }
            else
            {
                Game.Instance.isometricCamera.SetFollower(Game.player.gameObject);
            }
        }

        /// <summary>
        /// The smoothing, offset, rotation speed and pitch are used only outside dialogue. In
        /// dialogue the plain dialogue follower is set.
        /// </summary>
        public static void cameraFollowPlayer(float smooth, float offset, float rotationSpeed, float pitch)
        {
            if (Game.player == null)
                return;

            if (Script.dialogue.isDialogue)
            {
                Game.Instance.isometricCamera.SetDialogueFollower(Game.player.gameObject);
            }
            else
            {
                Game.Instance.isometricCamera.SetFollower(Game.player.gameObject, smooth, offset, rotationSpeed, pitch);
            }
        }

        /// <summary>
        /// Resets the camera without smoothing, via ResetInstantly.
        /// </summary>
        public static void cameraFollowPlayerInstantly()
        {
            Game.Instance.isometricCamera.ResetInstantly();
        }

        /// <summary>
        /// Pins the camera to a helper while it tracks the named actor. Both must exist, or nothing
        /// changes.
        /// </summary>
        public static void cameraPin(string helper, string follower, float smooth, float rotationSpeed,
            float followFactor =0, float dragFactor =0)
        {
            Helper h = Script.getHelper(helper);
            Actor a = Script.actor.getActor(follower);

            if (h != null && a != null)
            {
                Game.Instance.isometricCamera.Pin(h.gameObject, a.gameObject, smooth, rotationSpeed, followFactor, dragFactor);
            }
        }

        /// <summary>
        /// Same pin with the current player as follower, using the defaults of smooth 50 and
        /// rotation speed 0.6.
        /// </summary>
        public static void cameraPin(string helper, float smooth = 50f, float rotationSpeed = 0.6f,
            float followFactor = 0, float dragFactor = 0)
        {
            Helper h = Script.getHelper(helper);
            if (h != null)
            {
                Game.Instance.isometricCamera.Pin(h.gameObject, Game.player.gameObject, 
                    smooth, rotationSpeed, followFactor, dragFactor);
            }
        }

        /// <summary>
        /// Same as cameraPin with the player, but through PinInstantly.
        /// </summary>
        public static void cameraPinInstantly(string helper, float smooth, float rotationSpeed,
            float followFactor = 0, float dragFactor = 0)
        {
            Helper h = Script.getHelper(helper);
            if (h != null)
            {
                Game.Instance.isometricCamera.PinInstantly(h.gameObject, Game.player.gameObject,
                    smooth, rotationSpeed, followFactor, dragFactor);
            }
        }

        public static void cameraSetOtherFollower(GameObject otherFollower)
        {
            CameraManager.Instance.SetOtherFollower(otherFollower);
        }

        /// <summary>
        /// Puts the camera on a circular rail around the helper at railDistance, tracking the
        /// player.
        /// </summary>
        public static void cameraCircularRail(string center, float railDistance, float smooth, float rotationSpeed,
            float followFactor = 0, float dragFactor = 0)
        {
            Helper h = Script.getHelper(center);

            if (h != null)
            {
                Game.Instance.isometricCamera.CircularRail(h.gameObject, railDistance,
                    Game.player.gameObject, smooth, rotationSpeed, followFactor, dragFactor);
            }
        }

        /// <summary>
        /// Pins to the helper with no follower and zero follow and drag factors, so the camera
        /// holds the helper's view.
        /// </summary>
        public static void cameraStatic(string helper, float smooth, float rotationSpeed)
        {
            Helper h = Script.getHelper(helper);
            if (h != null)
            {
                Game.Instance.isometricCamera.Pin(h.gameObject, null, smooth, rotationSpeed, 0, 0);
            }
        }

        /// <summary>
        /// Sends the camera to a helper or actor and brings it back. Helpers are looked up before
        /// actors. Setting startCutscene only raises cutscene.isCutscene, and nothing here lowers
        /// it again.
        /// </summary>
        public static void cameraTransition(string helperOrActorName,
             float incomingDuration, float watchDuration, float restoringDuration,
            float smooth, bool callRPC = true, bool startCutscene = false, bool skippable = true,
            IsometricCamera.TransitionMode transitionMode = IsometricCamera.TransitionMode.Default,
            IsometricCamera.TransitionFlags flags = IsometricCamera.TransitionFlags.HandyCamEffect)
        {
            if (startCutscene)
                cutscene.isCutscene = true;

            GameObject goToTransit = null;
            Helper h = Script.getHelper(helperOrActorName);
            if (h != null)
            {
                goToTransit = h.gameObject;
            }
            else
            {
                Actor a = Script.actor.getActor(helperOrActorName);
                if (a)
                {
                    // For actors the transition aims at a body marker, with BodyCenter and Pivot
                    // passed to GetBodyMarker, not at the root transform.
                    goToTransit = a.GetBodyMarker(Actor.BodyMarker.BodyCenter, Actor.BodyMarker.Pivot).gameObject;
                }
            }

            if (goToTransit)
            {
                // TransitionTo takes restoringDuration before watchDuration, the opposite of this
                // method's parameter order, so keep the two matched by name when editing.
                Game.Instance.isometricCamera.TransitionTo(goToTransit, incomingDuration, restoringDuration, watchDuration, 
                    smooth, transitionMode, skippable, flags);
            }
        }

        /// <summary>
        /// GameObject overload with the same flag handling and argument reordering.
        /// </summary>
        public static void cameraTransition(GameObject go,
            float incomingDuration, float watchDuration, float restoringDuration,
            float smooth, bool callRPC = true, bool startCutscene = false, bool skippable = true,
            IsometricCamera.TransitionMode transitionMode = IsometricCamera.TransitionMode.Default,
            IsometricCamera.TransitionFlags flags = IsometricCamera.TransitionFlags.HandyCamEffect)
        {
            if (startCutscene)
                cutscene.isCutscene = true;

            if (go)
            {
                Game.Instance.isometricCamera.TransitionTo(go, incomingDuration, restoringDuration, watchDuration, smooth, transitionMode, skippable, flags);
            }
        }

        /// <summary>
        /// Makes the camera fly along the BezierSpline named name while looking along the spline
        /// named lookat. The end callback fires callbackTimeFromEnd before the end.
        /// </summary>
        public static void cameraFollowCurve(string name, string lookat, IsometricCamera.OnFollowedCurveEnd end, float speed, float callbackTimeFromEnd = 0)
        {
            IsometricCamera isometricCamera = Game.Instance.isometricCamera;
            if (isometricCamera)
            {
                BezierSpline[] splines = GameObject.FindObjectsOfType<BezierSpline>();
                BezierSpline curve = null;
                BezierSpline lookatCurve = null;
                // The loop does not break, so if several splines share a name, the last one found
                // wins.
                foreach (BezierSpline spline in splines)
                {
                    if (spline.name == name)
                    {
                        curve = spline;
                    }
                    else if (spline.name == lookat)
                    {
                        lookatCurve = spline;
                    }
                }

                isometricCamera.FollowCurve(curve, lookatCurve.gameObject, speed, end, callbackTimeFromEnd);
            }
        }

        /// <summary>
        /// Finds the first Track with the name and follows its BezierSpline without a look-at
        /// curve. Nothing happens if there is no camera or no match.
        /// </summary>
        public static void cameraFollowTrack(string name, IsometricCamera.OnFollowedCurveEnd end, float speed = 1.0f, float callbackTimeFromEnd = 0)
        {
            IsometricCamera isometricCamera = Game.Instance.isometricCamera;
            if (isometricCamera)
            {
                Track[] tracks = GameObject.FindObjectsOfType<Track>();
                foreach (Track track in tracks)
                {
                    if (track.name == name)
                    {
                        isometricCamera.FollowCurve(track.GetComponent<BezierSpline>(), null, speed, end, callbackTimeFromEnd);
                        return;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// A null follower uses the parameterless Reset. Otherwise the camera resets onto the given
        /// follower.
        /// </summary>
        public static void cameraReset(GameObject follower = null)
        {
            if (follower == null)
            {
                Game.Instance.isometricCamera.Reset();
            }
            else
            {
                Game.Instance.isometricCamera.Reset(follower);
            }
        }

        public static void switchCamera(IsometricCamera o)
        {
        }

        /// <summary>
        /// Shake strength and duration are forwarded as given.
        /// </summary>
        public static void shake(float strength, float duration)
        {
            Game.Instance.isometricCamera.Shake(strength, duration);
        }

        /// <summary>
        /// Switches the CameraManager's canShake flag, when the manager exists.
        /// </summary>
        public static void set_shake_enabled(bool enabled)
        {
            if (CameraManager.Instance)
            {
                CameraManager.Instance.canShake = enabled;
            }
        }
    }

    /// <summary>
    /// Effects: blood bursts, resource-based effects, named FX instances, projectiles between
    /// helpers and actors, and FxSpawner helpers.
    /// </summary>
    public static class fx
    {
        /// <summary>
        /// Fires count blood pickups in a fan around the player's facing, each worth roughly value.
        /// A count or value of zero returns without spawning.
        /// </summary>
        public static void shootBlood(Vector3 position, int count, uint value, bool activeDrop)
        {

            if (value == 0 || count == 0)
            {
                return;
            }

            // The fan is based on the player's rotation, not on the position's owner.
            Vector3 euler = Game.player.transform.rotation.eulerAngles;

            for (int i = 0; i < count; ++i)
            {
                // Integer division spreads the pieces to both sides: i values 0 to 4 give angles
                // 0, 15, -15, 30 and -30 degrees.
                float angle = 15.0f * ((i + 1) / 2);
                if (i % 2 == 0)
                {
                    angle *= -1;
                }
                // The jitter grows with i, so the first piece has no offset and later pieces
                // scatter up to ±i/2.
                float rx = i * UnityEngine.Random.Range(-0.5f, 0.5f);
                float ry = i * UnityEngine.Random.Range(-0.5f, 0.5f);

                Vector3 direction = new Vector3(euler.x, euler.y + angle, euler.z);
                // Pieces spawn one unit above the given position.
                Vector3 center = new Vector3(position.x + rx, position.y + 1, position.z + ry);
                Blood c = Blood.Spawn(center, Quaternion.Euler(direction));

                // Each piece varies by ±10%. With value 10 it gets 9 to 11, truncated by the uint
                // cast on the next line.
                float bloodValue = value * UnityEngine.Random.Range(0.9f, 1.1f);

                // The cast drops the fraction, so 10.7 becomes 10.
                c.bloodValue = (uint)bloodValue;
                c.activeDropState = false;
            }
        }

        /// <summary>
        /// Uses the owner's position. The fan still follows the player's rotation.
        /// </summary>
        public static void shootBlood(Actor owner, int count, uint value, bool activeDrop)
        {
            shootBlood(owner.transform.position, count, value, activeDrop);
        }

        /// <summary>
        /// Spawns a resource effect at the named actor. Helpers are not searched.
        /// </summary>
        public static void playFX(string fx, string where, bool attach)
        {
            Actor a = Game.Instance.GetActor(where);
            if (a)
            {
                playFX(fx, a.transform, attach);
            }
        }

        /// <summary>
        /// Instantiates a Resources prefab at the transform's pose and, when attach is set, parents
        /// it to the transform so it moves with it. A path that does not load returns without
        /// spawning.
        /// </summary>
        public static void playFX(string fx, Transform t, bool attach = false)
        {
            // The load result is checked before instantiating, so a bad path does nothing instead
            // of passing null to Instantiate.
            UnityEngine.Object o = Resources.Load(fx);
            if (o == null)
            {
                return;
            }

            GameObject go = UnityEngine.Object.Instantiate(Resources.Load(fx), t.position, t.rotation) as GameObject;
            if (go && attach)
            {
                go.transform.parent = t;
            }
        }

        /// <summary>
        /// Switches a named, already registered FX on or off. Unknown names and a missing registry
        /// are ignored.
        /// </summary>
        public static void enableFX(bool enable, string name)
        {
            if (FX.instances == null)
            {
                return;
            }
            if (!FX.instances.ContainsKey(name))
            {
                return;
            }

            FX fx = FX.instances[name];
            if (enable)
            {
                // Enabling replays the effect's spawn logic.
                fx.OnSpawn();
            }
            else
            {
                // Disabling fades all components out with an argument of 3 instead of removing the
                // effect at once.
                fx.FadeOut(FX.ComponentMask.All, 3);
            }
        }

        /// <summary>
        /// Launches a pooled projectile from one helper at another, with no owning actor. Returns
        /// null if either helper is missing.
        /// </summary>
        public static Projectile spawnProjectileFromHelper(Projectile prefab, string fromHelper, string toHelper)
        {
            Helper from = Game.Instance.GetHelper(fromHelper);
            if (from == null)
            {
                return null;
            }

            Helper to = Game.Instance.GetHelper(toHelper);
            if (to == null)
            {
                return null;
            }

            // The projectile comes from the pool at the source helper, with identity rotation, and
            // is aimed further down.
            Projectile spawned = LeanPool.Spawn(prefab,
                                from.transform.position,
                                Quaternion.identity);
            // Names look like "Projectile (script) - (a -> b)", which makes script projectiles
            // recognisable in the hierarchy.
            spawned.name = string.Format("Projectile (script) - ({0} -> {1})", fromHelper, toHelper);

            // The target transform and its position are both captured. launchDirection comes from
            // the helper's forward axis, while the projectile's own forward points straight at the
            // target.
            spawned.target = to.transform;
            spawned.targetPosition = to.transform.position;
            spawned.launchDirection = from.transform.forward;
            spawned.transform.forward = spawned.targetPosition - from.transform.position;

            // The owner-less Launch is used, because no actor fires this projectile.
            spawned.Launch();

            return spawned;
        }
        /// <summary>
        /// Actor-fired variant. It spawns at the actor's BodyCenter marker, while the facing is
        /// computed from the actor's root position.
        /// </summary>
        public static Projectile spawnProjectile(Projectile prefab, string fromActor, string toHelper)
        {
            Actor from = Game.Instance.GetActor(fromActor);
            if (from == null)
            {
                return null;
            }

            Helper to = Game.Instance.GetHelper(toHelper);
            if (to == null)
            {
                return null;
            }

            Projectile spawned = LeanPool.Spawn(prefab,
                              from.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                              Quaternion.identity);
            spawned.name = string.Format("Projectile (script) - ({0} -> {1})", fromActor, toHelper);
            spawned.target = to.transform;
            spawned.targetPosition = to.transform.position;
            spawned.launchDirection = from.transform.forward;
            spawned.transform.forward = spawned.targetPosition - from.transform.position;
            // Launch receives the source actor as owner.
            spawned.Launch(from);

            return spawned;
        }

        /// <summary>
        /// Variant taking a Helper object, plus an attack mask and passthrough. Both are set before
        /// Launch, so they are in effect as soon as the projectile flies.
        /// </summary>
        public static Projectile spawnProjectile(Projectile prefab, string fromActor, Helper toHelper, LayerMask attackMask, bool passtrough =true)
        {
            Actor from = Game.Instance.GetActor(fromActor);
            if (from == null)
            {
                return null;
            }

            if (toHelper == null)
            {
                return null;
            }

            Projectile spawned = LeanPool.Spawn(prefab,
                              from.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                              Quaternion.identity);
            // The Helper object is formatted directly into the name, so its object text appears
            // instead of a plain string.
            spawned.name = string.Format("Projectile (script) - ({0} -> {1})", fromActor, toHelper);
            spawned.target = toHelper.transform;
            spawned.targetPosition = toHelper.transform.position;
            spawned.launchDirection = from.transform.forward;
            spawned.transform.forward = spawned.targetPosition - from.transform.position;
            spawned.passthrough = passtrough;
            spawned.targetMask = attackMask;
            spawned.Launch(from);

            return spawned;
        }

        /// <summary>
        /// Like the actor-to-helper overload, but the spawn point is the given body marker instead
        /// of BodyCenter.
        /// </summary>
        public static Projectile spawnProjectile(Projectile prefab, string fromActor, string toHelper, Actor.BodyMarker throwSource)
        {
            Actor from = Game.Instance.GetActor(fromActor);
            if (from == null)
            {
                return null;
            }

            Helper to = Game.Instance.GetHelper(toHelper);
            if (to == null)
            {
                return null;
            }

            Projectile spawned = LeanPool.Spawn(prefab,
                              from.GetBodyMarker(throwSource).position,
                              Quaternion.identity);
            spawned.name = string.Format("Projectile (script) - ({0} -> {1})", fromActor, toHelper);
            spawned.target = to.transform;
            spawned.targetPosition = to.transform.position;
            spawned.launchDirection = from.transform.forward;
            spawned.transform.forward = spawned.targetPosition - from.transform.position;
            spawned.Launch(from);

            return spawned;
        }

        /// <summary>
        /// Actor-to-actor variant. It spawns at the source's BodyCenter and aims at the target's
        /// BodyCenter.
        /// </summary>
        public static Projectile spawnProjectileToActor(Projectile prefab, string fromActor, string toActor)
        {
            Actor from = Game.Instance.GetActor(fromActor);
            if (from == null)
            {
                return null;
            }

            Actor to = Game.Instance.GetActor(toActor);
            if (to == null)
            {
                return null;
            }

            Projectile spawned = LeanPool.Spawn(prefab,
                              from.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                              Quaternion.identity);
            spawned.name = string.Format("Projectile (script) - ({0} -> {1})", fromActor, toActor);
            // The projectile tracks the target's BodyCenter marker transform, so it follows the
            // moving body.
            spawned.target = to.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            spawned.targetPosition = to.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
            spawned.launchDirection = from.transform.forward;
            spawned.Launch(from);

            return spawned;
        }

        /// <summary>
        /// Spawns through the marker-aware overload and turns the result into a time-based
        /// following projectile with the given lifetime. Returns null when the lookups fail or the
        /// result is not a FollowingProjectile.
        /// </summary>
        public static FollowingProjectile spawnFollowingProjectile(FollowingProjectile prefab, string fromActor, string toHelper,
            float duration, Actor.BodyMarker throwSource = Actor.BodyMarker.BodyCenter)
        {
            FollowingProjectile projectile = spawnProjectile(prefab, fromActor, toHelper, throwSource) as FollowingProjectile;
            if (projectile != null)
            {
                // The follow settings are applied after Launch has already run inside the spawn
                // call.
                projectile.followType = FollowingProjectile.FollowType.Time;
                projectile.lifeTime = duration;
            }
            return projectile;
        }

        /// <summary>
        /// Actor-to-actor following projectile, configured the same way after launch.
        /// </summary>
        public static FollowingProjectile spawnFollowingProjectileToActor(FollowingProjectile prefab, string fromActor, string toActor,
            float duration)
        {
            FollowingProjectile projectile = spawnProjectileToActor(prefab, fromActor, toActor) as FollowingProjectile;
            if (projectile != null)
            {
                projectile.followType = FollowingProjectile.FollowType.Time;
                projectile.lifeTime = duration;
            }
            return projectile;
        }

        /// <summary>
        /// Helper-to-helper following projectile, configured the same way after launch.
        /// </summary>
        public static FollowingProjectile spawnFollowingProjectileFromHelper(FollowingProjectile prefab, string fromHelper, string toHelper,
            float duration)
        {
            FollowingProjectile projectile = spawnProjectileFromHelper(prefab, fromHelper, toHelper) as FollowingProjectile;
            if (projectile != null)
            {
                projectile.followType = FollowingProjectile.FollowType.Time;
                projectile.lifeTime = duration;
            }
            return projectile;
        }

        /// <summary>
        /// The spawner is itself a helper, looked up by name and cast to FxSpawner. A helper of
        /// another type gives null.
        /// </summary>
        public static FX spawnFX(string fxSpawnerName, string helperName, bool attach = false)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            Helper helper = Script.getHelper(helperName);
            if (fxSpawner == null || helper == null)
            {
                return null;
            }
            return fxSpawner.Spawn(helper.transform, attach);
        }

        public static FX spawnFX(FxSpawner fxSpawner, Helper helper, bool attach)
        {
            if (fxSpawner == null || helper == null)
            {
                return null;
            }
            return fxSpawner.Spawn(helper.transform, attach);
        }

        /// <summary>
        /// Like spawnFX, but asks the spawner for a specific named effect.
        /// </summary>
        public static FX spawnFX(string fxSpawnerName, string helperName, string spawnedFxName, bool attach = false)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            Helper helper = Script.getHelper(helperName);
            if (fxSpawner == null || helper == null)
            {
                return null;
            }
            FX fx = fxSpawner.Spawn(helper.transform, spawnedFxName, attach);
            return fx;
        }

        /// <summary>
        /// Spawns at an explicit position and rotation instead of a helper.
        /// </summary>
        public static FX spawnFX(string fxSpawnerName, Vector3 position, Quaternion rotation)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            if (fxSpawner == null)
            {
                return null;
            }
            return fxSpawner.Spawn(position, rotation);
        }

        /// <summary>
        /// Spawns on the actor's root transform and optionally attaches the effect.
        /// </summary>
        public static FX spawnFXOnActor(string fxSpawnerName, string actorName, bool attach = false)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            Actor actor = Script.actor.getActor(actorName);
            if (fxSpawner == null || actor == null)
            {
                return null;
            }
            return fxSpawner.Spawn(actor.transform, attach);
        }

        public static FX spawnFXOnActor(string fxSpawnerName, Actor actor, bool attach = false)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            if (fxSpawner == null || actor == null)
            {
                return null;
            }
            return fxSpawner.Spawn(actor.transform, attach);
        }

        public static FX spawnFXOnActor(string fxSpawnerName, Actor actor, string spawnedFxName, bool attach = false)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            if (fxSpawner == null || actor == null)
            {
                return null;
            }
            return fxSpawner.Spawn(actor.transform, spawnedFxName, attach);
        }

        public static FX spawnFXOnActor(string fxSpawnerName, string actorName, string spawnedFxName, bool attach = false)
        {
            FxSpawner fxSpawner = Script.getHelper(fxSpawnerName) as FxSpawner;
            Actor actor = Script.actor.getActor(actorName);
            if (fxSpawner == null || actor == null)
            {
                return null;
            }
            return fxSpawner.Spawn(actor.transform, spawnedFxName, attach);
        }
    }

    /// <summary>
    /// Actor queries and commands, many with both a string overload and a typed overload. Most
    /// string overloads resolve the name through getActor or _typedActor and return when nothing
    /// matches.
    /// </summary>
    public static class actor
    {

        /// <summary>
        /// Returns the actor only if it exists and is of type T, and null otherwise, so callers
        /// need only one null check.
        /// </summary>
        private static T _typedActor<T>(string actor) where T : Actor
        {
            Actor a = getActor(actor);
            if (a == null)
            {
                return default(T);
            }
            if (!(a is T))
            {
                return default(T);
            }
            return a as T;
        }

        /// <summary>
        /// Destroys every ActorScript component on the actor. Unity's Destroy takes effect at the
        /// end of the frame, so the components still exist for the rest of the current frame.
        /// </summary>
        private static void _removeOldActorScripts(Actor a)
        {
            ActorScript[] scripts = a.GetComponents<ActorScript>();
            if (scripts != null)
            {
                for (int i = 0; i < scripts.Length; i++)
                {
                    UnityEngine.Object.Destroy(scripts[i]);
                }
            }
        }

        /// <summary>
        /// Static flag shared across the game, true by default.
        /// </summary>
        public static bool DecrementBloodAfterDeath = true;

        /// <summary>
        /// Static flag shared across the game, true by default.
        /// </summary>
        public static bool KillCamEnabled = true;

        /// <summary>
        /// Forces the instant death fade on every dead enemy that still reports isDead.
        /// </summary>
        public static void forceInstantDeathFadeOnDeadEnemies()
        {
            HashSet<AIController> deadEnemies = Game.Instance.deadEnemies;

            // Entries are collected first and processed in a second loop, so the iteration stays
            // valid if ForceInstantDeathFade changes deadEnemies.
            List<AIController> currentDeadEnemies = new List<AIController>();
            foreach (AIController ai in deadEnemies)
            {
                if (ai.isDead)
                {
                    currentDeadEnemies.Add(ai);
                }
            }

            for (int k = 0; k < currentDeadEnemies.Count; k++)
            {
                currentDeadEnemies[k].ForceInstantDeathFade();
            }
        }

        /// <summary>
        /// Only RPGActors have skill cooldowns to trigger, so other actor types are ignored.
        /// </summary>
        public static void triggerCooldownForAllSkills(string actor)
        {
            RPGActor a = _typedActor<RPGActor>(actor);
            if (a == null)
            {
                return;
            }

            a.TriggerCooldownForAllSkills();
        }

        /// <summary>
        /// The named actor must be a PawnController, or nothing happens.
        /// </summary>
        public static void triggerCooldown(string actor, string name)
        {
            PawnController a = _typedActor<PawnController>(actor);
            if (a == null)
            {
                return;
            }

            triggerCooldown(a, name);
        }

        public static void triggerCooldown(PawnController actor, string name)
        {
            actor.TriggerCooldown(name);
        }

        /// <summary>
        /// Turns the pawn's ragdoll on or off, with the direction and force applied as given.
        /// </summary>
        public static void spawnRagdoll(string actor, bool enabled, Vector3 ragDollDir, float ragDollForce)
        {
            PawnController a = _typedActor<PawnController>(actor);
            if (a == null)
            {
                return;
            }

            spawnRagdoll(a, enabled, ragDollDir, ragDollForce);
        }

        public static void spawnRagdoll(PawnController pawn, bool enabled, Vector3 ragDollDir, float ragDollForce)
        {
            pawn.SetRagdollEnabled(enabled, ragDollDir, ragDollForce);
        }

        /// <summary>
        /// The direction and force default to zero, which spawns the body parts without a push.
        /// </summary>
        public static void spawnBodyParts(string actor, bool enabled, Vector3 ragDollDir = default(Vector3), float ragDollForce = 0)
        {
            PawnController a = _typedActor<PawnController>(actor);
            if (a == null)
            {
                return;
            }

            spawnBodyParts(a, enabled, ragDollDir, ragDollForce);
        }

        public static void spawnBodyParts(PawnController pawn, bool enabled, Vector3 ragDollDir = default(Vector3), float ragDollForce = 0)
        {
            pawn.SetBodyPartsEnabled(enabled, ragDollDir, ragDollForce);
        }

        /// <summary>
        /// The summon animation is stored before Summon runs, so Summon uses it.
        /// </summary>
        public static void summon(string actor, AIController.SummonAnimation anim)
        {
            AIController a = _typedActor<AIController>(actor);
            if (a)
            {
                a.summonAnimation = anim;
                summon(a);
            }
        }

        public static void summon(string actor)
        {
            AIController a = _typedActor<AIController>(actor);
            if (a)
            {
                summon(a);
            }
        }

        public static void summon(AIController pawn)
        {
            pawn.Summon();
        }

        /// <summary>
        /// Kills through Kill(null), without a killer.
        /// </summary>
        public static void kill(string actor)
        {
            Actor a = _typedActor<Actor>(actor);
            if (a)
            {
                kill(a);
            }
        }

        public static void kill(Actor pawn)
        {
            pawn.Kill(null);
        }

        /// <summary>
        /// Applies only to AIControllers. The index picks one of the pawn's custom idle animations.
        /// </summary>
        public static void playCustomIdleAnimation(string actor, int idleAnimIdx)
        {
            AIController a = _typedActor<AIController>(actor);
            if (a)
            {
                a.PlayCustomIdleAnimation(idleAnimIdx);
            }
        }

        /// <summary>
        /// Triggers the AI's explosion.
        /// </summary>
        public static void explode(AIController pawn)
        {
            pawn.DoExplode();
        }

        /// <summary>
        /// Deals scripted damage. With the default config there is no hit animation, the damage is
        /// pure, there is no element or damage source, and it cannot miss. For example, damage(50,
        /// "boss") removes 50 as pure damage, attributed to no one.
        /// </summary>
        public static void damage(float damage, string damaged, string source = "")
        {
            Actor act = getActor(damaged);
            if (act)
            {
                // An empty source string means no attacker. A named source that is not found also
                // gives null.
                Actor a = (source.Length > 0) ? _typedActor<Actor>(source) : null;
                DamageConfig cfg = new DamageConfig();
                cfg.hitAnimation = false;
                cfg.damageType = RPGActor.DamageType.Pure;
                cfg.elementType = RPGActor.ElementType.None;
                cfg.source = DamageSource.None;
                cfg.noMiss = true;
                act.DealDamage(damage, a ? a.gameObject : null,cfg);
            }
        }

        /// <summary>
        /// Same lookup, but the caller's DamageConfig is used as it is.
        /// </summary>
        public static void damage(float damage, string damaged, DamageConfig cfg, string source = "")
        {
            Actor act = getActor(damaged);
            if (act)
            {
                Actor a = (source.Length > 0) ? _typedActor<Actor>(source) : null;
                act.DealDamage(damage, a ? a.gameObject : null, cfg);
            }
        }

        /// <summary>
        /// Compares only the name of the player's current trigger, so any collider with that name
        /// counts.
        /// </summary>
        public static bool playerInsideCollider(string name)
        {
            Collider c = Game.player.currentTrigger;
            if (c && c.name == name)
                return true;
            return false;
        }

        /// <summary>
        /// Tests the actor's pivot position against the collider's axis-aligned world bounds. A
        /// rotated collider is checked against its enclosing box.
        /// </summary>
        public static bool actorInsideCollider(string actorName, string colliderName)
        {
            Collider c = Script.getHelper(colliderName).GetComponent<Collider>();
            if (c == null)
                return false;

            Actor a = getActor(actorName);
            if (a == null)
                return false;

            return c.bounds.Contains(a.transform.position);
        }

        /// <summary>
        /// Sets the visual effect on a pawn. spawnDeathFx is forwarded along with the other
        /// arguments.
        /// </summary>
        public static void activateVisualEffect(string actor, VisualEffectType type, bool enabled, 
            bool callRPC = true, bool spawnDeathFx = false)
        {
            PawnController a = _typedActor<PawnController>(actor);
            if (a == null)
            {
                return;
            }
            a.ActivateVisualEffect(type, enabled, spawnDeathFx);
        }

        /// <summary>
        /// Casts at the pawn's current target, or at nothing when it has none.
        /// </summary>
        public static void cast(PawnController pawn, string skill, RPGActor.OnSkillCast castEvent = null)
        {
            cast(pawn, skill, pawn.target ? pawn.target.gameObject : null, castEvent);
        }

        /// <summary>
        /// Enqueues the first skill whose name matches. A dead pawn, or a skill name not found,
        /// casts nothing.
        /// </summary>
        public static void cast(PawnController pawn, string skill, GameObject target, RPGActor.OnSkillCast castEvent = null)
        {
            if (pawn.isDead)
            {
                return;
            }

            // Only the first match is enqueued, because of the break.
            foreach (RPGSkillHelper helper in pawn.skills.list)
            {
                if (helper.skill.name == skill)
                {
                    pawn.EnqueueCast(target, helper.skill as ActiveRPGSkill, castEvent);
                    break;
                }
            }
        }

        /// <summary>
        /// Resolves the caster by name and then uses the GameObject target overload.
        /// </summary>
        public static void cast(string actor, string skill, GameObject target, RPGActor.OnSkillCast castEvent = null)
        {
            PawnController pawn = _typedActor<PawnController>(actor);
            if (pawn == null)
            {
                return;
            }

            cast(pawn, skill, target, castEvent);
        }

        public static void cast(string actor, string skill, RPGActor.OnSkillCast castEvent = null)
        {
            PawnController pawn = _typedActor<PawnController>(actor);
            if (pawn == null)
            {
                return;
            }

            cast(pawn, skill, castEvent);
        }

        /// <summary>
        /// Both caster and target must be living PawnControllers.
        /// </summary>
        public static void cast(string actor, string skill, string target, RPGActor.OnSkillCast castEvent = null)
        {
            PawnController pawn = _typedActor<PawnController>(actor);
            PawnController targetA = _typedActor<PawnController>(target);
            if (pawn == null)
            {
                return;
            }
            if (targetA == null)
            {
                return;
            }
            if (pawn.isDead || targetA.isDead)
            {
                return;
            }

            foreach (RPGSkillHelper helper in pawn.skills.list)
            {
                if (helper.skill.name == skill)
                {
                    pawn.EnqueueCast(targetA ? targetA.gameObject : null, helper.skill as ActiveRPGSkill, castEvent);
                    break;
                }
            }

        }

        /// <summary>
        /// Clears the casting flag on a living pawn. Any running channelled instance is not
        /// removed, unlike endCurrentSkill.
        /// </summary>
        public static void stopCasting(PawnController pawn, string skill)
        {
            if (pawn.isDead)
            {
                return;
            }

            pawn.isCasting = false;
        }

        /// <summary>
        /// Unlike getSkill, the loop does not stop at the first match, so every skill entry with
        /// the name gets the new chance.
        /// </summary>
        public static void setSkillCastChance(Actor actor, string skillName, float newSkillChance)
        {
            if (actor != null)
            {
                PawnController npc = actor as PawnController;
                if (npc)
                {
                    for (int i = 0; i < npc.skills.list.Count; i++)
                    {
                        if (npc.skills.list[i].skill.name == skillName)
                        {
                            npc.skills.list[i].castChance = newSkillChance;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first skill with the name on a PawnController, or null.
        /// </summary>
        public static RPGSkill getSkill(Actor actor, string skillName)
        {
            if (actor != null)
            {
                PawnController npc = actor as PawnController;
                if (npc)
                {
                    for (int i = 0; i < npc.skills.list.Count; i++)
                    {
                        if (npc.skills.list[i].skill.name == skillName)
                        {
                            return npc.skills.list[i].skill;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Name-based variant of getSkill with the same first-match rule.
        /// </summary>
        public static RPGSkill getSkill(string name, string skillName)
        {
            Actor actor = Game.Instance.GetActor(name);
            if (actor == null)
            {
                return null;
            }
            if (actor != null)
            {
                PawnController npc = actor as PawnController;
                if (npc)
                {
                    for (int i = 0; i < npc.skills.list.Count; i++)
                    {
                        if (npc.skills.list[i].skill.name == skillName)
                        {
                            return npc.skills.list[i].skill;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Pins the AI to the helper's position and returns the helper transform, or null if either
        /// lookup fails.
        /// </summary>
        public static Transform pinTo(string actor, string helper, bool navAgentEnabled = false)
        {
            AIController ai = _typedActor<AIController>(actor);
            if (ai == null)
            {
                return null;
            }
            Helper h = getHelper(helper);
            if (h == null)
            {
                return null;
            }
            
            ai.PinTo(h.transform, navAgentEnabled, AIController.PinType.Position);
            return h.transform;
        }

        /// <summary>
        /// Unpins by pinning to null with the nav agent disabled.
        /// </summary>
        public static void unpin(string actor)
        {
            AIController ai = _typedActor<AIController>(actor);
            if (ai == null)
            {
                return;
            }
            ai.PinTo(null, false, AIController.PinType.Position);
        }

        /// <summary>
        /// Only AIControllers can be made targettable here.
        /// </summary>
        public static void makeTargettable(string actor, bool targettable)
        {
            AIController ai = _typedActor<AIController>(actor);
            if (ai == null)
            {
                return;
            }
            makeTargettable(ai, targettable);
        }

        public static void makeTargettable(AIController ai, bool targettable = true)
        {
            ai.MakeTargettable(targettable);
        }

        public static void addWeaponExperience(int level)
        {
            Array a = Enum.GetValues(typeof(Item.ExperienceCategory));
            foreach (Item.ExperienceCategory b in a)
            {
            }
        }

        /// <summary>
        /// Creates a fresh copy of the item prefab, sets it up as a new drop, and gives it to the
        /// chosen player or the current one. It can then auto-equip the item on the usable actor
        /// whose object name equals equipOnActor.
        /// </summary>
        public static void addPlayerItem(string itemName, IItem.DropRarity itemDropRarity = IItem.DropRarity.COMMON, 
            bool callRPC = true, string guid = "", string equipOnActor = "", PlayerController playerToTakeItem = null, bool silent = false)
        {
            Item itemPrefab = Items.Instance.GetItem(itemName);

            if (itemPrefab != null)
            {
                // Instantiate gives a private copy, so the prefab's fields stay unchanged.
                Item item = UnityEngine.Object.Instantiate(itemPrefab) as Item;
                item.name = Utils.RemoveSubstring(item.name, "(Clone)");
                // Each copy gets its own GUID and the current game-plus flag before its effects,
                // rarity, seed, category and random attributes are initialised in that order.
                item.guid = Game.GetSpawnedItemGuid();
                item.itemIsGamePlus = GameStats.isGamePlus;
                item.RefreshRPGEffect();
                item.dropRarity = itemDropRarity;
                item.InitializeSeed();
                item.InitializeCategory();
                item.GenerateRandomAttribute(false);
                // The inventory cap is switched off just for this Take, so the item is accepted
                // past the limit. It is set back to true afterwards, whatever it was before.
                if (playerToTakeItem != null)
                {
                    playerToTakeItem.enableInventoryCap = false;
                    playerToTakeItem.Take(item, callRPC, silent);
                    playerToTakeItem.enableInventoryCap = true;
                }
                else
                {
                    Game.player.enableInventoryCap = false;
                    Game.player.Take(item, callRPC, silent);
                    Game.player.enableInventoryCap = true;
                }

                // Auto-equip is only tried when an actor was named and Take did not already equip
                // the item. The name is matched against Game.usableActors, and that index selects
                // the player.
                if (equipOnActor != String.Empty && !item.equipped)
                {
                    for (int i = 0; i < Game.usableActors.Length; ++i)
                    {
                        if (Game.usableActors[i] == equipOnActor)
                        {
                            Game.Instance.GetUsablePlayer(i).AutoEquip(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the first inventory item with the name and shows a caption with its icon,
        /// rarity-coloured name and rarity background.
        /// </summary>
        public static void removeInventoryItem(string itemName)
        {
            Item item = Game.player.GetInventoryItemName(itemName);
            if (item != null)
            {
                Game.player.DestroyItem(item, Item.Slot.Inventory);
                GuiScreenCaption.Instance.DisplayMessageIco(GFLanguageManager.GetTextValue(203914), item.itemName.text.Color(Utils.Colors.GetColors(item.itemRarity)), string.Empty, 4.0f, item.icon, 
                    UtilsGui.GetItemRarityBackground(item.itemRarity), false, PickedItemMessage.PickedItemColor.none, PickedItemMessage.PickedItemColor.none, PickedItemMessage.PickedItemColor.none, true,
                    null, 0);
            }
        }

        /// <summary>
        /// Heals the current player.
        /// </summary>
        public static void healPlayer()
        {
            Game.player.Heal();
        }
        /// <summary>
        /// Name-based variant of setIgnoreOcclusion.
        /// </summary>
        public static void setIgnoreOcclusion(string actor, bool enable)
        {
        Actor a = _typedActor<Actor>(actor);
        if (a == null)
        {
            return;
        }

        setIgnoreOcclusion(a, enable);

    }

        public static void setIgnoreOcclusion(Actor actor, bool enable)
        {
            actor.ignoreOcclusion = enable;
        }

        /// <summary>
        /// Enables or disables every living actor registered under uniqueName and keeps each
        /// actor's switchable registration in step. Dead actors are left as they are.
        /// </summary>
        public static void enableActor(bool enable, string uniqueName)
        {
            HashSet<Actor> actors = Game.Instance.GetActors(uniqueName);
            if (actors == null)
            {
                return;
            }
            // A copy is iterated, so the loop stays valid if activation changes the registry.
            HashSet<Actor> actorsCopy = new HashSet<Actor>(actors);

            if (actorsCopy.Count == 0)
            {
                return;
            }
            foreach (var a in actorsCopy)
            {
                if (a.isDead)
                {
                    continue;
                }

                // Disabled actors get the occlusion override, and enabled ones lose it.
                a.overrideIgnoreOcclusion = !enable;
                
                // SetActive runs only on a real change. When disabling an actor that is already
                // inactive, OnDisable is called directly, so the disable handling still runs.
                if (a.gameObject.activeSelf != enable)
                {
                    a.gameObject.SetActive(enable);
                }
                else if (!enable)
                    a.OnDisable();

                AIController aiController = a as AIController;

                if (aiController)
                {
                    // isEnabled is set to true for AIs whose switcherType is the current world or
                    // BOTH, on both enable and disable calls. Other AIs keep their current value.
                    if (aiController.switcherType == WorldType.DREAMWORLD && Game.isDreamworld)
                    {
                        aiController.isEnabled = true;
                    }
                    else if (aiController.switcherType == WorldType.REALWORLD && !Game.isDreamworld)
                    {
                        aiController.isEnabled = true;
                    }
                    else if (aiController.switcherType == WorldType.BOTH)
                    {
                        aiController.isEnabled = true;
                    }
                }
                // Enabled actors are registered as switchable, and disabled actors are removed.
                if (enable)
                {
                    a.RegisterSwitchable();
                }
                else
                {
                    a.RemoveSwitchable();
                }
            }
        }

        /// <summary>
        /// Single-actor variant. It handles occlusion, activation and switchable registration the
        /// same way, without the AI world check.
        /// </summary>
        public static void enableActor(bool enable, Actor actor)
        {
            if (actor.isDead)
            {
                return;
            }

            actor.overrideIgnoreOcclusion = !enable;

            if (actor.gameObject.activeSelf != enable)
            {
                actor.gameObject.SetActive(enable);
            }
            else if (!enable)
            {
                actor.OnDisable();
            }

            if (enable)
            {
                actor.RegisterSwitchable();
            }
            else
            {
                actor.RemoveSwitchable();
            }
        }

        /// <summary>
        /// Enemy registry variant. Living enemies are switched with SetActive every time, with no
        /// switchable registration.
        /// </summary>
        public static void enableEnemies(bool enable, string uniqueName)
        {
            HashSet<AIController> enemies = Game.Instance.GetEnemies(uniqueName);
            if (enemies == null)
            {
                return;
            }
            HashSet<AIController> enemiesCopy = new HashSet<AIController>(enemies);

            if (enemiesCopy.Count == 0)
            {
                return;
            }
            foreach (var enemy in enemiesCopy)
            {
                if (enemy.isDead)
                {
                    continue;
                }

                enemy.overrideIgnoreOcclusion = !enable;

                enemy.gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// NPC registry variant with the same simple activation.
        /// </summary>
        public static void enableNPCs(bool enable, string uniqueName)
        {
            HashSet<AIController> npcs = Game.Instance.GetNPCs(uniqueName);
            if (npcs == null)
            {
                return;
            }
            HashSet<AIController> npcsCopy = new HashSet<AIController>(npcs);

            if (npcsCopy.Count == 0)
            {
                return;
            }
            foreach (var npc in npcsCopy)
            {
                if (npc.isDead)
                {
                    continue;
                }

                npc.overrideIgnoreOcclusion = !enable;

                npc.gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// Object registry variant with the same simple activation.
        /// </summary>
        public static void enableObjects(bool enable, string uniqueName)
        {
            HashSet<ObjectController> objects = Game.Instance.GetObjects(uniqueName);
            if (objects == null)
            {
                return;
            }
            HashSet<ObjectController> objectsCopy = new HashSet<ObjectController>(objects);

            if (objectsCopy.Count == 0)
            {
                return;
            }
            foreach (var obj in objectsCopy)
            {
                if (obj.isDead)
                {
                    continue;
                }

                obj.overrideIgnoreOcclusion = !enable;

                obj.gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// Replaces the attack mask of every actor with the name by the union of the named layers.
        /// For example, layers 8 and 9 give 256 | 512 = 768.
        /// </summary>
        public static void setAttackMask(string uniqueName, params string[] masks)
        {
            HashSet<Actor> actors = Game.Instance.GetActors(uniqueName);
            if (actors == null)
            {
                return;
            }
            foreach (var act in actors)
            {
                // The mask is cleared first, so previous layers are dropped rather than combined.
                act.attackMask = 0;
                foreach (string mask in masks)
                {
                    act.attackMask |= 1 << LayerMask.NameToLayer(mask);
                }
            }
        }

        /// <summary>
        /// Sets a ready-made LayerMask on every actor with the name.
        /// </summary>
        public static void setAttackMask(string uniqueName, LayerMask mask)
        {
            HashSet<Actor> actors = Game.Instance.GetActors(uniqueName);
            if (actors == null)
            {
                return;
            }
            foreach (var act in actors)
            {
                act.attackMask = mask;
            }
        }

        /// <summary>
        /// Clears the named layer bits, but only on the single actor that GetActor returns, not on
        /// every actor with the name.
        /// </summary>
        public static void removeAttackMask(string uniqueName, params string[] masks)
        {
            Actor actor = Game.Instance.GetActor(uniqueName);
            if (actor == null)
            {
                return;
            }
            foreach (string mask in masks)
            {
                actor.attackMask &= ~(1 << LayerMask.NameToLayer(mask));
            }
        }

        /// <summary>
        /// Each AI with the name is forced onto a random actor among the targets, chosen separately
        /// for each attacker. Actors that are not AIs are skipped.
        /// </summary>
        public static void attackTarget(string uniqueName, string targetUniqueName)
        {
            HashSet<Actor> actors = Game.Instance.GetActors(uniqueName);
            if (actors == null)
            {
                return;
            }

            HashSet<Actor> targets = Game.Instance.GetActors(targetUniqueName);
            if (targets == null)
            {
                return;
            }
            foreach (var act in actors)
            {
                AIController ai = act as AIController;
                if (!ai)
                {
                    continue;
                }

                // The integer Range excludes its upper bound, so the index runs from 0 to Count-1.
                int randomIndex = UnityEngine.Random.Range(0, targets.Count);
                ai.ForceTarget(targets.ElementAt<Actor>(randomIndex), true);
            }
        }

        /// <summary>
        /// Forces every AI with the name onto the current player.
        /// </summary>
        public static void attackPlayer(string uniqueName)
        {
            HashSet<Actor> actors = Game.Instance.GetActors(uniqueName);
            if (actors == null)
            {
                return;
            }

            foreach (var act in actors)
            {
                AIController ai = act as AIController;
                if (!ai)
                {
                    continue;
                }

                ai.ForceTarget(Game.player, true);
            }
        }

        /// <summary>
        /// The chase distance sets both the normal chase distance and the manual-target chase
        /// distance.
        /// </summary>
        public static void setChaseRadius(string uniqueName, float chaseDistance, float chaseFollowRadius)
        {
            HashSet<Actor> actors = Game.Instance.GetActors(uniqueName);
            if (actors == null)
            {
                return;
            }

            foreach (var act in actors)
            {
                AIController ai = act as AIController;
                if (!ai)
                {
                    continue;
                }

                ai.chaseDistance = chaseDistance;
                ai.chaseFollowRadius = chaseFollowRadius;
                ai.manualTargetChaseDistance = chaseDistance;
            }
        }

        /// <summary>
        /// Every WreckSpawner with the name spawns its wrecks, because the loop does not stop at
        /// the first match.
        /// </summary>
        public static void wreckObject(string name)
        {
            if (Game.Instance.wreckSpawners != null)
            {
                foreach (WreckSpawner ws in Game.Instance.wreckSpawners)
                {
                    if (ws != null && ws.name == name)
                    {
                        ws.SpawnWrecks(null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns "noname" when there is no player.
        /// </summary>
        public static string getPlayerName()
        {
            if (Game.player)
            {
                return Game.player.name;
            }
            return "noname";
        }

        /// <summary>
        /// Returns 0 when there is no player.
        /// </summary>
        public static int getPlayerLevel()
        {
            if (Game.player)
            {
                return Game.player.level;
            }
            return 0;
        }

        /// <summary>
        /// Interrupts a roll, stops movement and cancels attack-move, in that order, so the player
        /// ends up standing still.
        /// </summary>
        public static void stopPlayer()
        {
            if (Game.player)
            {
                Game.player.RollInterrupt();
                Game.player.StopMovement(true);
                Game.player.StopAttackMove();
            }
        }

        /// <summary>
        /// Sets the player's input-ignore flag, with no null check on the player.
        /// </summary>
        public static void setPlayerIgnoreInput(bool ignore)
        {
            Game.player.SetIgnoreInput(ignore);
        }

        /// <summary>
        /// Turns the player toward the named actor. A missing name does nothing.
        /// </summary>
        public static void playerLookatActor(string actorName)
        {
            Actor a = Game.Instance.GetActor(actorName);
            playerLookatActor(a);
        }

        public static void playerLookatActor(Actor a)
        {
            if (a != null && Game.player != null)
            {
                Game.player.Face2D(a.transform.position - Game.player.transform.position);
            }
        }

        public static void playerLookatObject(GameObject target)
        {
            if (Game.player && target)
            {
                Game.player.Face2D(target.transform.position - Game.player.transform.position);
            }
        }

        /// <summary>
        /// Turns the player toward a helper using a flat 2D facing.
        /// </summary>
        public static void playerLookatHelper(string helper)
        {
            if (Game.player)
            {
                Helper h = getHelper(helper);
                if (h)
                {
                    Game.player.Face2D(h.transform.position - Game.player.transform.position);
                }
            }
        }

        /// <summary>
        /// The actor must be a PawnController. Other types reach the typed overload as null and are
        /// ignored.
        /// </summary>
        public static void stopActor(string who)
        {
            PawnController a = Game.Instance.GetActor(who) as PawnController;
            stopActor(a);
        }

        public static void stopActor(PawnController a)
        {
            if (a)
            {
                a.StopMovement(true);
                a.StopAttackMove();
            }
        }

        /// <summary>
        /// The facing vector points from the actor to the player.
        /// </summary>
        public static void actorLookatPlayer(PawnController actor)
        {
            if (!Game.player)
                return;

            actor.Face2D(Game.player.transform.position - actor.transform.position);
        }

        public static void actorLookatPlayer(string actorName)
        {
            Actor actor = Game.Instance.GetActor(actorName);
            if (actor)
            {
                PawnController ai = actor.GetComponent<PawnController>();
                if (ai)
                {
                    actorLookatPlayer(ai);
                }
            }
        }

        /// <summary>
        /// The first actor must have a PawnController component in order to turn.
        /// </summary>
        public static void actorLookatActor(string who, string where)
        {
            Actor a = Game.Instance.GetActor(who);
            Actor b = Game.Instance.GetActor(where);
            if (a && b && a.GetComponent<PawnController>())
            {
                a.GetComponent<PawnController>().Face2D(b.transform.position - a.transform.position);
            }
        }

        /// <summary>
        /// Uses Utils.DirectionTo for the facing vector, and only works when the actor is a
        /// PawnController.
        /// </summary>
        public static void actorLookatHelper(string actor, string helper)
        {
            Actor a = getActor(actor);
            Helper h = getHelper(helper);
            if (a != null && h != null && a is PawnController)
            {
                (a as PawnController).Face2D(Utils.DirectionTo(a.transform.position, h.transform.position));
            }
        }

        /// <summary>
        /// Actors that are missing or not AIs count as not hostile.
        /// </summary>
        public static bool isHostile(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                return ai.hostile;
            }
            return false;
        }

        /// <summary>
        /// Only AIControllers can change hostility. With the default argument the AI becomes
        /// hostile.
        /// </summary>
        public static void makeHostile(string who, bool hostile = true)
        {
            Actor a = Game.Instance.GetActor(who);
            if (!a)
            {
                return;
            }
            AIController ai = a as AIController;
            if (!ai)
            {
                return;
            }

            ai.MakeHostile(hostile);
        }

        public static void makeHostile(AIController who, bool hostile = true)
        {
            if (who)
            {
                who.MakeHostile(hostile);
            }
        }

        /// <summary>
        /// Actors that are missing or not AIs count as not allies.
        /// </summary>
        public static bool isAlly(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                return ai.ally;
            }
            return false;
        }

        /// <summary>
        /// Makes the named AI an ally, when it exists.
        /// </summary>
        public static void makeAlly(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                ai.MakeAlly();
            }
        }

        public static void makeAlly(AIController who)
        {
            if (who)
            {
                who.MakeAlly();
            }
        }
        /// <summary>
        /// Sets followPlayer on the named AI.
        /// </summary>
        public static void followPlayer(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                ai.followPlayer = true;
            }
        }

        public static void followPlayer(AIController who)
        {
            if (who)
            {
                who.followPlayer = true;
            }
        }

        public static void stopFollowing(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                ai.followPlayer = false;
            }
        }

        public static bool isFollowingPlayer(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                return ai.followPlayer;
            }
            return false;
        }

        /// <summary>
        /// Uses the AI's current spot as the position it returns to.
        /// </summary>
        public static void makeCurrentPositionStartPosition(string who)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai != null)
            {
                ai.startingPosition = ai.transform.position;
            }
        }

        /// <summary>
        /// Sets the return position from a vector.
        /// </summary>
        public static void setStartPosition(string who, Vector3 position)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            if (ai)
            {
                ai.startingPosition = position;
            }
        }

        public static void setStartPosition(string who, string helper)
        {
            AIController ai = Game.Instance.GetActor(who) as AIController;
            Helper h = getHelper(helper);
            if (h != null && ai != null)
            {
                ai.startingPosition = h.transform.position;
            }
        }

        public static void setStartPosition(AIController who, Vector3 position)
        {
            if (who)
            {
                who.startingPosition = position;
            }
        }

        public static void setStartPosition(AIController who, string helper)
        {
            Helper h = getHelper(helper);
            if (who && h != null)
            {
                who.startingPosition = h.transform.position;
            }
        }

        /// <summary>
        /// Sends the AI back to its stored starting position.
        /// </summary>
        public static void returnToStartPosition(string who)
        {
            AIController a = Game.Instance.GetActor(who) as AIController;
            if (a != null)
            {
                a.ReturnToStart();
            }
        }

        /// <summary>
        /// Makes the first respawner with the name the active one.
        /// </summary>
        public static void activateRespawner(string name)
        {
            foreach (PlayerRespawner pr in Game.playerRespawners)
            {
                if (pr.name == name)
                {
                    Game.Instance.activeRespawner = pr;
                    return;
                }
            }
        }

        /// <summary>
        /// Enables or disables the first respawner with the name.
        /// </summary>
        public static void enableRespawner(bool value, string name)
        {
            foreach (PlayerRespawner pr in Game.playerRespawners)
            {
                if (pr.name == name)
                {
                    pr.EnableRespawner(value);
                    return;
                }
            }
        }

        /// <summary>
        /// The layer name must exist, since NameToLayer turns it into an index.
        /// </summary>
        public static void setObjectLayer(string who, string nameLayer)
        {
            ObjectController oc = Game.Instance.GetObject(who);
            if (oc == null)
            {
                return;
            }
            oc.gameObject.layer = LayerMask.NameToLayer(nameLayer);
        }

        /// <summary>
        /// Looks the actor up among dead actors instead of living ones.
        /// </summary>
        public static Actor getDeadActor(string who)
        {
            return Game.Instance.GetDeadActor(who);
        }

        /// <summary>
        /// Main name lookup for actors, used by most methods in this class.
        /// </summary>
        public static Actor getActor(string actorName)
        {
            return Game.Instance.GetActor(actorName);
        }

        /// <summary>
        /// Returns every actor registered under the name, or whatever Game returns when there are
        /// none.
        /// </summary>
        public static HashSet<Actor> getActors(string actorName)
        {
            return Game.Instance.GetActors(actorName);
        }

        /// <summary>
        /// A missing actor gives Vector3.zero, which is also a valid position, so use getActor when
        /// you need to tell the two apart.
        /// </summary>
        public static Vector3 getActorPosition(string actorName)
        {
            Actor actor = Game.Instance.GetActor(actorName);
            if (actor)
            {
                return actor.transform.position;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Resolves the actor and teleports it to the named helper.
        /// </summary>
        public static void actorTeleport(string actorName, string helperName)
        {
            actorTeleport(getActor(actorName), helperName);
        }

        /// <summary>
        /// Teleports to a navmesh point between minRange and maxRange from the helper, or to the
        /// navmesh edge. If the actor is the player, the camera is fixed back on its follower.
        /// </summary>
        public static void actorTeleportInRange(Actor actor, string helperName, float minRange, float maxRange)
        {
            Helper helper = Game.Instance.GetHelper(helperName);
            if (helper != null && actor != null)
            {
                Vector3 startPosition = UnityUtils.GetPointOnNavMeshOrEdge(helper.transform.position, minRange, maxRange);
                actor.TeleportTo(startPosition);
                if (actor is PlayerController)
                {
                    Game.Instance.isometricCamera.FixOnFollower();
                }
            }
        }

        /// <summary>
        /// Teleports to a position and, for pawns, turns them at once with Face2DInstantly given
        /// that same vector.
        /// </summary>
        public static void actorTeleport(Actor actor, Vector3 position)
        {
            if (actor != null)
            {
                actor.TeleportTo(position);
                PawnController npc = actor as PawnController;
                if (npc != null)
                {
                    npc.Face2DInstantly(position);
                }
                actor.transform.forward = position;
                if (actor is PlayerController)
                {
                    Game.Instance.isometricCamera.FixOnFollower();
                }
            }
        }

        /// <summary>
        /// Teleports to the helper and takes its facing. The player also gets the camera fixed back
        /// on its follower.
        /// </summary>
        public static void actorTeleport(Actor actor, string inSceneHelperName)
        {
            Helper help = Game.Instance.GetHelper(inSceneHelperName);
            if (help != null && actor != null)
            {
                actor.TeleportTo(help.transform.position);
                PawnController npc = actor as PawnController;
                if (npc != null)
                {
                    // The pawn's facing and its transform's forward are both set to the helper's
                    // forward.
                    npc.Face2DInstantly(help.transform.forward);
                }
                actor.transform.forward = help.transform.forward;
                if (actor is PlayerController)
                {
                    Game.Instance.isometricCamera.FixOnFollower();
                }
            }
        }

        /// <summary>
        /// Returns a 0 to 1 fraction, not a percentage. For example, life 50 of 200 gives 0.25, and
        /// a missing actor gives 0.
        /// </summary>
        public static float getActorHealthPercentage(string actor)
        {
            Actor act = getActor(actor);
            if (act)
            {
                return act.life / act.maximumLife;
            }
            return 0;
        }

        /// <summary>
        /// percent is also a 0 to 1 fraction. For example, 0.5 of 200 sets life to 100.
        /// </summary>
        public static void setActorHealthPercentage(string actor, float percent)
        {
            Actor act = getActor(actor);
            if (act)
            {
                // A dead actor is revived before any positive life value is written. With 0 the
                // dead actor stays dead.
                if (percent > 0 && act.isDead)
                {
                    act.Revive(true);
                }

                act.life = act.maximumLife * percent;
            }
        }

        /// <summary>
        /// Name-based variant. A missing actor goes to the typed overload as null and is ignored.
        /// </summary>
        public static void setActorMinimumHealthPercentage(string actor, float percent)
        {
            Actor act = getActor(actor);
            setActorMinimumHealthPercentage(act, percent);
        }

        /// <summary>
        /// An unchanged value is not written again.
        /// </summary>
        public static void setActorMinimumHealthPercentage(Actor a, float percent)
        {
            if (a)
            {
                if (a.minimumLifePercent == percent)
                    return;

                a.minimumLifePercent = percent;
            }
        }

        /// <summary>
        /// A missing actor counts as dead.
        /// </summary>
        public static bool isActorDead(string actor)
        {
            Actor act = getActor(actor);
            return act != null ? act.isDead : true;
        }

        /// <summary>
        /// Resets exposure on the current player.
        /// </summary>
        public static void resetPlayerExposure()
        {
            Game.player.ResetExposure();
        }

        /// <summary>
        /// Sets the navmesh exposure area's index and type. Nothing happens without a manager or an
        /// exposure area.
        /// </summary>
        public static void setSceneExposure(float exposure, VisualEffectType type = VisualEffectType.Frozen)
        {
            if (NavMeshManager.Instance == null)
            {
                return;
            }
            if (NavMeshManager.Instance.exposureArea == null)
            {
                return;
            }
            NavMeshManager.Instance.exposureArea.exposureIndex = exposure;
            NavMeshManager.Instance.exposureArea.exposureType = type;
        }

        /// <summary>
        /// Writes the exposure rate stored on Game.
        /// </summary>
        public static void setExposureRate(float rate)
        {
            Game.Instance.exposureRate = rate;
        }

        /// <summary>
        /// Switches a named navmesh area through NavMeshManager, when it exists.
        /// </summary>
        public static void setNavMeshAreaActive(string areaName, bool active)
        {
            if (NavMeshManager.Instance == null)
            {
                return;
            }
            NavMeshManager.Instance.SetObjectActive(areaName, active);
        }

        /// <summary>
        /// Switches a helper's navmesh obstacle together with its gameplay colliders.
        /// </summary>
        public static void setNavMeshObstacleEnabled(string helperName, bool enabled)
        {
            Helper h = getHelper(helperName);
            if (h == null)
            {
                return;
            }

            // The first ActorOccluder under the helper is deactivated in both cases.
            ActorOccluder ao = h.GetComponentInChildren<ActorOccluder>();
            if (ao)
            {
                ao.gameObject.SetActive(false);
            }

            // Only colliders on Game.ColliderLayers are switched, so triggers and other helper
            // colliders keep their state.
            Collider[] colliders = h.GetComponentsInChildren<Collider>();
            if (colliders != null && colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i] != null)
                    {
                        if (UnityUtils.IsInLayer(colliders[i].gameObject.layer, Game.ColliderLayers))
                        {
                            colliders[i].enabled = enabled;
                        }
                    }
                }
            }

            // The NavMeshObstacle must be on the helper itself.
            h.GetComponent<NavMeshObstacle>().enabled = enabled;
        }

        /// <summary>
        /// Switches the NavMeshAgent on the actor's root object, when there is one.
        /// </summary>
        public static void setNavmeshAgentEnabled(string name, bool enabled)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }

            NavMeshAgent agent = actor.GetComponent<NavMeshAgent>();
            if (agent != null)
            {
                agent.enabled = enabled;
            }
        }

        /// <summary>
        /// Stops or resumes the actor's NavMeshAgent.
        /// </summary>
        public static void setNavmeshAgentStopped(string name, bool stopped)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }

            NavMeshAgent agent = actor.GetComponent<NavMeshAgent>();
            // Unity allows isStopped only on an active, enabled agent, so disabled agents are
            // skipped.
            if (agent != null && agent.enabled)
            {
                agent.isStopped = stopped;
            }
        }

        /// <summary>
        /// Changes the AI type of an AIController.
        /// </summary>
        public static void setAiType(string name, AIController.AIType aiType)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }

            AIController ai = actor as AIController;
            if (ai == null)
            {
                return;
            }
            ai.SetAIType(aiType);
        }

        /// <summary>
        /// Fires an animator trigger on the actor.
        /// </summary>
        public static void setTrigger(string name, string trigger)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            actor.SetAnimatorTrigger(trigger);
        }

        /// <summary>
        /// Clears a pending animator trigger, so it does not fire later.
        /// </summary>
        public static void resetTrigger(string name, string trigger)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            actor.ResetAnimatorTrigger(trigger);
        }

        /// <summary>
        /// Animator trigger on a helper's own Animator component.
        /// </summary>
        public static void setHelperAnimatorTrigger(string name, string trigger)
        {
            Helper h = getHelper(name);
            if (h != null)
            {
                Animator a = h.GetComponent<Animator>();
                if (a != null)
                {
                    a.SetTrigger(trigger);
                }
            }
        }

        /// <summary>
        /// Animator bool on a helper's own Animator component.
        /// </summary>
        public static void setHelperAnimatorBool(string name, string boolName, bool value)
        {
            Helper h = getHelper(name);
            if (h != null)
            {
                Animator a = h.GetComponent<Animator>();
                if (a != null)
                {
                    a.SetBool(boolName, value);
                }
            }
        }

        /// <summary>
        /// Name-based variant of endCurrentSkill.
        /// </summary>
        public static void endCurrentSkill(string name)
        {
            PawnController pawn = _typedActor<PawnController>(name);
            endCurrentSkill(pawn);
        }

        /// <summary>
        /// Ends a cast in progress. A channelled skill instance is removed from the scene first,
        /// then the casting flag is cleared.
        /// </summary>
        public static void endCurrentSkill(PawnController pawn)
        {
            if (pawn == null)
            {
                return;
            }
            if (pawn.isCasting)
            {
                // Only channelled instances need this removal. Other skills just have their
                // casting flag cleared.
                if (pawn.previousCastInstance != null)
                {
                    if (pawn.previousCastInstance is ChanneledRPGSkill)
                    {
                        ChanneledRPGSkill cs = pawn.previousCastInstance as ChanneledRPGSkill;
                        cs._RemoveFromScene();
                    }
                }
                pawn.isCasting = false;
            }
        }

        /// <summary>
        /// Adds count runes of the type, one by default, using RuneManager's rune for that type.
        /// </summary>
        public static void addRune(Gem.GemType runeType, int count = 1)
        {
            GameStats.AddRune(RuneManager.Instance.GetRune(runeType), count);
        }

        /// <summary>
        /// True when at least one rune of the type is owned.
        /// </summary>
        public static bool checkRune(Gem.GemType runeType)
        {
            return GameStats.GetRuneCount(runeType) > 0;
        }

        /// <summary>
        /// The count check keeps the rune count from going below zero.
        /// </summary>
        public static void decreaseRuneCount(Gem.GemType runeType)
        {
            if (GameStats.GetRuneCount(runeType) > 0)
            {
                GameStats.DecreaseRuneCount(runeType);
            }
        }

        /// <summary>
        /// Changes attackability on an AIController.
        /// </summary>
        public static void makeAttackable(string name, bool attackable)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            AIController ai = actor as AIController;
            if (!ai)
            {
                return;
            }
            ai.MakeAttackable(attackable);
        }

        public static void makeAttackable(AIController who, bool attackable)
        {
            if (who == null)
            {
                return;
            }
            who.MakeAttackable(attackable);
        }
        /// <summary>
        /// includeAnimator is forwarded, so the dummy state can also affect the animator.
        /// </summary>
        public static void makeDummy(string name, bool dummy, bool includeAnimator = false)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            AIController ai = actor as AIController;
            if (!ai)
            {
                return;
            }
            ai.MakeDummy(dummy, includeAnimator);
        }

        /// <summary>
        /// Actors that are missing or not AIs report false.
        /// </summary>
        public static bool isAttackable(string name)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return false;
            }
            AIController ai = actor as AIController;
            if (!ai)
            {
                return false;
            }
            return ai.IsAttackable();
        }

        /// <summary>
        /// Fades the actor in over the duration, 1 second by default.
        /// </summary>
        public static void fadeIn(string name, float duration = 1f)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            actor.FadeIn(duration);
        }

        /// <summary>
        /// Fades the actor out over the duration, 1 second by default.
        /// </summary>
        public static void fadeOut(string name, float duration = 1f)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            actor.FadeOut(duration);
        }

        public static void fadeIn(Actor actor, float duration)
        {
            if (actor == null)
            {
                return;
            }
            actor.FadeIn(duration);
        }

        public static void fadeOut(Actor actor, float duration)
        {
            if (actor == null)
            {
                return;
            }
            actor.FadeOut(duration);
        }

        /// <summary>
        /// Respawns the named actor.
        /// </summary>
        public static void respawn(string name)
        {
            Actor actor = getActor(name);
            if (actor == null)
            {
                return;
            }
            actor.Respawn();
        }

        /// <summary>
        /// After the immunity changes, the boss bar refreshes its effect display.
        /// </summary>
        public static void addImunity(string name, Actor.ImmunityType type)
        {
            Actor actor = getActor(name);
            if (actor != null)
            {
                actor.AddImmunity(type);
                if (GuiMain.Instance)
                {
                    GuiMain.Instance.bossBar.ChangeRpgEffect();
                }
            }
        }

        /// <summary>
        /// Removing an immunity also refreshes the boss bar.
        /// </summary>
        public static void removeImunity(string name, Actor.ImmunityType type)
        {
            Actor actor = getActor(name);
            if (actor != null)
            {
                actor.RemoveImmunity(type);
                if (GuiMain.Instance)
                {
                    GuiMain.Instance.bossBar.ChangeRpgEffect();
                }
            }
        }

        /// <summary>
        /// Applies only to AIControllers.
        /// </summary>
        public static void makeVulnerable(string name, bool vulnerable = true)
        {
            AIController who = getActor(name) as AIController;
            if (who != null)
            {
                who.SetVulnerable(vulnerable);
            }
        }

        /// <summary>
        /// Walks the actor to a helper's position. A missing helper does nothing.
        /// </summary>
        public static void moveTo(string actorName, string helperName, Action onFinished = null)
        {
            Helper h = getHelper(helperName);
            Transform target = h != null ? h.transform : null;
            if (target)
            {
                moveActorTo(getActor(actorName), target.position, onFinished);
            }
        }

        /// <summary>
        /// Walks the player to a helper. With stop set, the player is halted first, so a roll or
        /// attack-move in progress does not override the move.
        /// </summary>
        public static void movePlayerTo(string helperName, Action onFinished = null, bool walkNearTarget = true, bool stop = true)
        {
            Helper h = getHelper(helperName);
            Transform target = h != null ? h.transform : null;
            if (target)
            {
                Vector3 destination = target.position;
                if (stop)
                {
                    Script.actor.stopPlayer();
                }

                moveActorTo(Game.player, destination, onFinished, walkNearTarget);
            }
        }

        /// <summary>
        /// Walks the actor to 2 units in front of the player. A player at (0,0,0) facing +z gives
        /// (0,0,2).
        /// </summary>
        public static void moveToPlayer(string actorName, Action onFinished = null)
        {
            Transform playerTransform = Game.player.transform;
            Vector3 destination = playerTransform.position + playerTransform.forward * 2.0f;
            moveActorTo(getActor(actorName), destination, onFinished);
        }

        /// <summary>
        /// Orders a scripted move, stores the finish callback, and for AI actor types resets target
        /// and home position. Only PawnControllers can move.
        /// </summary>
        public static void moveActorTo(Actor actor, Vector3 target, Action onFinished = null, bool walkNearTarget = true)
        {
            if (actor != null)
            {
                PawnController pawn = actor as PawnController;
                if (!pawn)
                    return;

                pawn.MoveTo(target);

                // The previous manual-move flag is read before it is set, to see whether a
                // scripted move was already running.
                bool b = pawn.manualMoveToDestination;
                pawn.manualMoveToDestination = true;
                pawn.moveToFinishedAction = onFinished;
                // Players also get the near-target walking flag.
                PlayerController controller = pawn as PlayerController;
                if (controller != null)
                {
                    controller.manualMoveWalkNearTarget = walkNearTarget;
                }

                // For enemies, allies and NPCs the target is cleared and the destination becomes
                // the new starting position.
                switch (actor.type)
                {
                    case (Actor.ActorType.Enemy):
                    case (Actor.ActorType.Ally):
                    case (Actor.ActorType.NPC):
                        {
                            pawn.SetTarget(null);
                            pawn.startingPosition = target;
                            // The chase trigger fires only for a fresh scripted move. A move
                            // started while one is still running does not retrigger it.
                            if (!b)
                            {
                                pawn.SetAnimatorTrigger("chase");
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Sends an AI to patrol toward a target transform. For AI actor types the target is
        /// cleared, the patrol trigger fires, and the destination becomes home.
        /// </summary>
        public static void patrolActorTo(Actor actor, Transform target)
        {
            if (actor != null)
            {
                AIController ai = actor as AIController;
                if (!ai)
                {
                    return;
                }
                // The patrol destination is stored for every AIController, even for actor types
                // outside the cases below.
                ai.manualPatrolDestination = target;
                switch (actor.type)
                {
                    case (Actor.ActorType.Enemy):
                    case (Actor.ActorType.Ally):
                    case (Actor.ActorType.NPC):
                        {
                            ai.SetTarget(null);
                            ai.SetAnimatorTrigger("patrol");
                            ai.MoveTo(target.position);
                            ai.startingPosition = target.position;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Switches the first BoxCollider on the object.
        /// </summary>
        public static void enableBoxCollider(string objectName, bool enabled)
        {
            ObjectController o = Game.Instance.GetObject(objectName);
            if (o == null)
            {
                return;
            }
            BoxCollider collider = o.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = enabled;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Removes the named item from the given slot, when the game, the player and the item
        /// exist.
        /// </summary>
        public static void removeItemInventory(Item.Slot itemSlot, string itemName)
        {
            if (Game.Instance && Game.player)
            {
                Item item = Game.player.GetInventoryItemName(itemName);
                if (item)
                {
                    Game.player.RemoveInventoryBySlot(itemSlot, item);
                }
            }
        }

        /// <summary>
        /// Returns the named inventory item, or null.
        /// </summary>
        public static Item getItemInventory(string itemName)
        {
            Item theItem = null;
            if (Game.Instance && Game.player)
            {
                Item item = Game.player.GetInventoryItemName(itemName);
                if (item)
                {
                    theItem = item;
                }
            }
            return theItem;
        }

        /// <summary>
        /// True when getItemInventory finds the item.
        /// </summary>
        public static bool isItemInInventory(string itemName)
        {
            bool isItemInInventory = getItemInventory(itemName) != null ? true : false;
            return isItemInInventory;
        }

        /// <summary>
        /// Removes one item by name: a stack shrinks by one, and a single item or a non-stackable
        /// item leaves the inventory slot.
        /// </summary>
        public static void removeItemStackable(string itemName)
        {
            if (Game.Instance && Game.player)
            {
                Item item = Game.player.GetInventoryItemName(itemName);
                if (item && item.stackable)
                {
                    // For example, a stack of 3 becomes 2, and a stack of 1 is removed entirely.
                    if (item.count > 1)
                    {
                        item.count--;
                    }
                    else
                    {
                        Game.player.RemoveInventoryBySlot(Item.Slot.Inventory, item);
                    }
                }
                else if (item)
                {
                    Game.player.RemoveInventoryBySlot(Item.Slot.Inventory, item);
                }
            }
        }
        /// <summary>
        /// Gives the AI the BirdFlyZone component found on the helper. A missing actor, helper or
        /// component does nothing.
        /// </summary>
        public static void SetBirdFlyZone(string actorName, string flyZoneHelper)
        {
            AIController ac;
            BirdFlyZone bfz;
            Actor a = getActor(actorName);
            if (a)
            {
                ac = a.GetComponent<AIController>();

            }
            else
            {
                return;
            }

            Helper h = getHelper(flyZoneHelper);
            if (h)
            {
                bfz = h.GetComponent<BirdFlyZone>();
            }
            else
            {
                return;
            }
            if (ac == null || bfz == null)
            {
                return;
            }

            ac.flyZone = bfz;
        }

        /// <summary>
        /// Sets which world the actor is switched into.
        /// </summary>
        public static void SetSwitcherType(string actorName, WorldType _switcherType)
        {
            Actor a = getActor(actorName);
            if (a)
            {
                a.switcherType = _switcherType;
            }
        }

        /// <summary>
        /// Drives ActorSpawner helpers by name. Watch the argument order: one spawn overload takes
        /// atHelper before spawner, and others take spawner first.
        /// </summary>
        public static class spawner
        {
            /// <summary>
            /// Returns the named helper only if it is an ActorSpawner, and null otherwise.
            /// </summary>
            public static ActorSpawner getSpawner(string name)
            {
                Helper h = Game.Instance.GetHelper(name);
                if (!h)
                    return null;

                if (h is ActorSpawner)
                    return h as ActorSpawner;

                return null;
            }

            /// <summary>
            /// Spawns the given prefab at a helper and attaches a T script to the new actor.
            /// </summary>
            public static Actor spawnWith<T>(string spawner, GameObject actor, string name, string atHelper,
                int levelModifier = 0, int spawnAnimation = -1) where T : ActorScript
            {
                Actor a = spawn(spawner, actor, name, atHelper, levelModifier, spawnAnimation);
                if (a)
                {
                    a.gameObject.AddComponent<T>();
                }
                return a;
            }

            /// <summary>
            /// Uses the spawner's own prefab. Note the atHelper, spawner order in the spawn call.
            /// </summary>
            public static Actor spawnWith<T>(string spawner, string name, string atHelper, int levelModifier = 0, int spawnAnimation = -1)
                where T : ActorScript
            {
                Actor a = spawn(atHelper, spawner, name, levelModifier, spawnAnimation);
                if (a)
                {
                    a.gameObject.AddComponent<T>();
                }
                return a;
            }

            /// <summary>
            /// Uses the spawner's own prefab at the spawner's own position.
            /// </summary>
            public static Actor spawnWith<T>(string spawner, string name, int levelModifier = 0, int spawnAnimation = -1) where T : ActorScript
            {
                Actor a = spawn(spawner, spawner, name, levelModifier, spawnAnimation);
                if (a)
                {
                    a.gameObject.AddComponent<T>();
                }
                return a;
            }

            /// <summary>
            /// Spawns the prefab at the spawner's own position.
            /// </summary>
            public static Actor spawn(string spawner, GameObject actor, string name, int levelModifier = 0, int spawnAnimation = -1)
            {
                return spawn(spawner, actor, name, spawner, levelModifier, spawnAnimation);
            }

            /// <summary>
            /// Spawns a caller-supplied prefab at a helper. Returns null when the prefab, spawner
            /// or helper is missing.
            /// </summary>
            public static Actor spawn(string spawner, GameObject actor, string name, string atHelper,
                int levelModifier = 0, int spawnAnimation = -1)
            {
                if (!actor)
                {
                    return null;
                }
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    Helper h = getHelper(atHelper);
                    if (h)
                    {
                        return s.Spawn(actor, h.transform, name, levelModifier, spawnAnimation);
                    }
                }
                return null;
            }

            /// <summary>
            /// Takes the target helper first. It spawns the spawner's own prefab and returns null
            /// if the spawner has none.
            /// </summary>
            public static Actor spawn(string atHelper, string spawner, string name, int levelModifier = 0, int spawnAnimation = -1)
            {
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    if (!s.actor)
                    {
                        return null;
                    }
                    Helper h = getHelper(atHelper);

                    if (h)
                    {
                        return s.Spawn(s.actor, h.transform, name, levelModifier, spawnAnimation);
                    }
                    // If the helper is missing, the actor spawns at the spawner's own transform
                    // instead of failing.
                    return s.Spawn(s.actor, s.transform, name, levelModifier, spawnAnimation);
                }
                return null;
            }

            /// <summary>
            /// Spawns the spawner's own prefab at its own position, with the name used for both
            /// spawner and helper.
            /// </summary>
            public static Actor spawn(string spawner, string name, int levelModifier = 0, int spawnAnimation = -1)
            {
                return spawn(spawner, spawner, name, levelModifier, spawnAnimation);
            }

            /// <summary>
            /// Places the prefab at a transform, with level modifier 0 and spawn animation -1.
            /// </summary>
            public static Actor spawn(string spawner, GameObject actor, string name, Transform position)
            {
                if (!actor)
                    return null;

                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    return s.Spawn(actor, position, name, 0, -1);
                }
                return null;
            }

            /// <summary>
            /// Spawns at an explicit position and forward through the spawner's own overload.
            /// </summary>
            public static Actor spawn(string spawner, string name, Vector3 position, Vector3 forward)
            {
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    return s.Spawn(position, forward, name);
                }
                return null;
            }

            /// <summary>
            /// Despawns a spawned actor by name or by instance.
            /// </summary>
            public static void despawn(string spawner, string name)
            {
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    s.Despawn(name);
                }
            }

            public static void despawn(string spawner, Actor actor)
            {
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    s.Despawn(actor);
                }
            }

            /// <summary>
            /// Resets the spawner's state.
            /// </summary>
            public static void reset(string spawner)
            {
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    s.Reset();
                }
            }

            /// <summary>
            /// Kills everything the spawner created, passing false to KillSpawns.
            /// </summary>
            public static void killSpawns(string spawner)
            {
                ActorSpawner s = getSpawner(spawner);
                if (s)
                {
                    s.KillSpawns(false);
                }
            }
        }

        /// <summary>
        /// Plain data holder for boss rewards. The lists start empty, not null.
        /// </summary>
        public class BossItemConfig
        {
            public List<string> itemsList = new List<string>();
            public List<IItem.DropCategory> runeListBracket = new List<IItem.DropCategory>();
            public List<Gem.GemType> runesList = new List<Gem.GemType>();
            public int bloodReward;
            public int goldReward;
            public int ironReward;
            public int woodReward;
            public int jotunjarnReward;
        }
    }

    /// <summary>
    /// Starts dialogues by reflection, manages the dialogue window and adds numbered choices.
    /// </summary>
    public static class dialogue
    {
        /// <summary>
        /// Resets input and the cursor and then runs the public static Start method of the type
        /// named by dialogue. The dialogue state is set up only if that method exists.
        /// </summary>
        public static void startDialogue(string dialogue, bool callRPC = true, bool force = true)
        {
            // force defaults to true, so the canDialogue check applies only when a caller passes
            // false.
            if (Game.player && !Game.player.canDialogue && !force)
            {
                return;
            }

            VInput.ResetInput();
            if (Game.Instance)
            {
                Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
            }

            // Type.GetType needs a name it can resolve, such as a type in this assembly or an
            // assembly-qualified name. An unknown name returns null and no dialogue starts, but
            // the input and cursor changes above have already happened.
            Type t = Type.GetType(dialogue);
            if (t != null)
            {
                MethodInfo method = t.GetMethod("Start", BindingFlags.Static | BindingFlags.Public);
                if (method != null)
                {
                    // Start is invoked before the controller records the class, and before the
                    // decal, audio and reverb changes.
                    method.Invoke(null, null);
                    DialogueController.Instance.dialogueClass = dialogue;
                    SelectionDecal.Instance.Hide(true);
                    AudioManager.TransitionToAudioMixerSnapshot("dialogue", 0.5f, -80.0f);
                    Game.Instance.EnableReverbZones(false);
                }
            }
        }


        /// <summary>
        /// Saves the big-map visibility before closing the map, then halts the player, blocks its
        /// input and opens the dialogue text.
        /// </summary>
        public static void initDialogue(int textId, int actorName)
        {
            GuiMain.Instance.prevStateMapEnavle = MiniMapConroller.Instance.visibleBigMap;
            GuiMain.Instance.SetMapEnabled(false);
            VInput.ResetInput();
            Script.actor.stopPlayer();
            Game.player.SetIgnoreInput(true);
            DialogueController.Instance.InitDialogue(textId, actorName);
        }

        /// <summary>
        /// Ends the dialogue with no follower. The camera reset can be switched off.
        /// </summary>
        public static void endDialogue(bool resetCamera = true)
        {
            DialogueController.Instance.endDialogue(null, resetCamera);
        }

        /// <summary>
        /// Ends the dialogue and hands the camera to the given follower.
        /// </summary>
        public static void endDialogue(GameObject follower)
        {
            DialogueController.Instance.endDialogue(follower);
        }

        /// <summary>
        /// Hiding the dialogue turns reverb zones back on. showDialogue does not turn them off
        /// again.
        /// </summary>
        public static void hideDialogue()
        {
            DialogueController.Instance.SetHideDialogue(true);
            Game.Instance.EnableReverbZones(true);
        }

        public static void showDialogue()
        {
            DialogueController.Instance.SetHideDialogue(false);
        }

        /// <summary>
        /// Adds a choice with raw text. The text is not localized.
        /// </summary>
        public static void addDialogueQuestion(string question, string function, bool repeatable = false)
        {
            DialogueController.DialogueChoice dc = new DialogueController.DialogueChoice();
            dc.function = function;
            dc.text = question;
            dc.repeatable = repeatable;
            // The static counter is pre-incremented, so after a counter of 0 the first choice is
            // numbered "1" and the next "2". All overloads share the counter.
            dc.numberKM = (++DialogueController.choiceLastNumber).ToString();
            DialogueController.Instance.AddChoice(dc);
        }

        /// <summary>
        /// Adds a choice with localized text.
        /// </summary>
        public static void addDialogueQuestion(int question, string function, bool repeatable = false)
        {
            DialogueController.DialogueChoice dc = new DialogueController.DialogueChoice();
            dc.function = function;
            dc.text = GFLanguageManager.GetTextValue(question);
            dc.repeatable = repeatable;
            dc.numberKM = (++DialogueController.choiceLastNumber).ToString();
            DialogueController.Instance.AddChoice(dc);
        }

        /// <summary>
        /// The localized text is followed by appendText, for example a count built by the script.
        /// </summary>
        public static void addDialogueQuestion(int question, string function, string appendText, bool repeatable = false)
        {
            DialogueController.DialogueChoice dc = new DialogueController.DialogueChoice();
            dc.function = function;
            dc.text = GFLanguageManager.GetTextValue(question) + appendText;
            dc.repeatable = repeatable;
            dc.numberKM = (++DialogueController.choiceLastNumber).ToString();
            DialogueController.Instance.AddChoice(dc);
        }

        /// <summary>
        /// Picks a choice by index, as if the player had chosen it.
        /// </summary>
        public static void selectDialogueQuestion(int idx)
        {
            DialogueController.Instance.SelectChoice(idx);
        }

        /// <summary>
        /// False when no dialogue controller exists.
        /// </summary>
        public static bool isDialogue
        {
            get 
            {
                return DialogueController.Instance != null && DialogueController.Instance.isActiveDialogue;
            }
        }
    }

    /// <summary>
    /// Raid menu helpers.
    /// </summary>
    public static class raids
    {
        public static void setVisibilityRaidsMenu(bool visible)
        {
            GuiMain.Instance.SetRaidMenuEnable(visible);
        }

        /// <summary>
        /// The description, premonitions and scene name are localized here before they are added.
        /// The name ID is passed on unchanged.
        /// </summary>
        public static void addRowRaidMenu(int name, int desc, int premonitions, string mapPath, 
            GuiRaidMenu.OnClickCallback clickFunkcion = null, 
            GuiRaidMenu.MapIdentification mapIdentification = GuiRaidMenu.MapIdentification.None, 
            int sceneName = -1, int mapPriority = 0, string spawnPoint = "", bool isGrayedOut = false,
            GuiRaidMenu.CenotaphIdentification cenotaphId = GuiRaidMenu.CenotaphIdentification.None)
        {
            GuiMain.Instance.raids.AddRaid(name, GFLanguageManager.GetTextValue(desc), 
                GFLanguageManager.GetTextValue(premonitions), mapPath, clickFunkcion, 
                mapIdentification, GFLanguageManager.GetTextValue(sceneName), mapPriority, 
                spawnPoint, isGrayedOut, cenotaphId);
        }
    }

    /// <summary>
    /// Mirrors GuiConsole.developerMode.
    /// </summary>
    public static bool isDeveloperMode
    {
        get
        {
            return GuiConsole.developerMode;
        }
    }

    /// <summary>
    /// Runs the method after delay, through Game.Instance.
    /// </summary>
    public static void CallWithDelay(float delay, Game.MethodNoArgs method)
    {
        Game.Instance.CallFunction(delay, method);
    }

    /// <summary>
    /// The coroutine runs on Game.Instance, so it stops if that component's object is disabled or
    /// destroyed. Despite the name, no delay is added.
    /// </summary>
    public static void CallCourutineWithDelay(IEnumerator coroutine)
    {
        Game.Instance.StartCoroutine(coroutine);
    }

    /// <summary>
    /// Main helper lookup. Almost every helper-based call in this class goes through it.
    /// </summary>
    public static Helper getHelper(string helperName)
    {
        Helper h = Game.Instance.GetHelper(helperName);
        return h;
    }

    /// <summary>
    /// Activates the helper's GameObject.
    /// </summary>
    public static void showHelperObject(string helperName)
    {
        Helper h = getHelper(helperName);
        if (h)
        {
            h.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivates the helper's GameObject.
    /// </summary>
    public static void hideHelperObject(string helperName)
    {
        Helper h = getHelper(helperName);
        if (h)
        {
            h.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same effect as enableGameObject, with the arguments in the other order.
    /// </summary>
    public static void enableHelper(string who, bool enable)
    {
        Helper h = Script.getHelper(who);
        if (h)
        {
            h.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// The helper must be a FadeableObject. It fades in or out over the duration.
    /// </summary>
    public static void fadeFadeableObject(string helperName, bool fadeIn, float duration)
    {
        Helper h = Script.getHelper(helperName);
        if (h == null)
        {
            return;
        }
        FadeableObject f = h as FadeableObject;
        if (f)
        {
            if (fadeIn)
            {
                f.FadeIn(duration);
            }
            else
            {
                f.FadeOut(duration);
            }
        }
    }

    /// <summary>
    /// Triggers the first Animator found on the object or its children.
    /// </summary>
    public static void playAnimator(string objectName, string trigger)
    {
        ObjectController o = Script.obj.getObject(objectName);
        if (o != null && o.GetComponentInChildren<Animator>() != null)
        {
            o.GetComponentInChildren<Animator>().SetTrigger(trigger);
        }
    }

    /// <summary>
    /// Plays one animation on the single ObjectAnimator on the helper.
    /// </summary>
    public static void playHelperAnimation(string helperName, string animationName)
    {
        Helper h = getHelper(helperName);
        if (h)
        {
            ObjectAnimator anim = h.GetComponent<ObjectAnimator>();
            if (anim)
            {
                anim.PlayAnimation(animationName, true);
            }
        }
    }

    /// <summary>
    /// Plays the animation on every ObjectAnimator on the helper itself, not on its children.
    /// </summary>
    public static void playHelperAnimations(string helperName, string animationName)
    {
        Helper h = getHelper(helperName);
        if (h)
        {
            ObjectAnimator[] anims = h.GetComponents<ObjectAnimator>();
            foreach (ObjectAnimator anim in anims)
            {
                anim.PlayAnimation(animationName, true);
            }
        }
    }


    public static void showVisualLevel(VisualLevel.BuildingCategory cat, int level)
    {
    }

    /// <summary>
    /// Ends the game through the player, with two text IDs giving the reason lines.
    /// </summary>
    public static void failGame(int reasonFirstLine, int reasonSecondLine)
    {
        Game.player.FailGame(reasonFirstLine, reasonSecondLine);
    }

    /// <summary>
    /// Only a Renderer on the helper itself is switched.
    /// </summary>
    public static void enableRenderer(bool enabled, string helperName)
    {
        Helper h = Script.getHelper(helperName);
        if (h)
        {
            Renderer rend = h.GetComponent<Renderer>();
            if (rend)
            {
                rend.enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Loads the material from Resources and assigns it to the helper's Renderer. Nothing happens
    /// if either one is missing.
    /// </summary>
    public static void changeMaterial(string materialPath, string helperName)
    {
        Helper h = Script.getHelper(helperName);
        if (h)
        {
            Renderer rend = h.GetComponent<Renderer>();
            Material mat = Resources.Load(materialPath) as Material;
            if (rend && mat)
            {
                rend.material = mat;
            }
        }
    }

    /// <summary>
    /// Same effect as enableHelper, with the arguments in the other order.
    /// </summary>
    public static void enableGameObject(bool enabled, string helperName)
    {
        Helper h = Script.getHelper(helperName);
        if (h)
        {
            h.gameObject.SetActive(enabled);
        }
    }

    /// <summary>
    /// Reveals the whole minimap.
    /// </summary>
    public static void RevealMap()
    {
        MiniMapConroller.Instance.minimap.RevealMap();
    }

    /// <summary>
    /// True when the last active input device was a gamepad.
    /// </summary>
    public static bool IsActiveGamepad()
    {
        return VInput.lastActiveDevice == VInput.InputDevice.Gamepad;
    }

    /// <summary>
    /// "#&lt;id&gt;" returns the localized text for that ID. Any other string is returned
    /// unchanged, and an ID that does not parse becomes 0.
    /// </summary>
    public static string GetText(string value)
    {
        if (value.StartsWith("#"))
        {
            value = value.Remove(0, 1);
            int key;
            int.TryParse(value, out key);
            return GFLanguageManager.GetTextValue(key);
        }
        return value;
    }

    /// <summary>
    /// Two-line caption for entering a map. The second line goes through GetText, so it can be an
    /// "#id" or literal text. It shows for 5 seconds at priority 10.
    /// </summary>
    public static void map_entering(string p)
    {
        gui.displayScreenMessage(GuiScreenCaption.DisplayType.TwoLines,

         GFLanguageManager.GetTextValue(18853), GetText(p),
         5, GuiScreenCaption.AnimationType.SideFade, 10);
    }

    /// <summary>
    /// Two-line JumpIn caption for 5 seconds at priority 20, higher than map_entering's 10.
    /// </summary>
    public static void soul_acquired(int textId)
    {
        gui.displayScreenMessage(GuiScreenCaption.DisplayType.TwoLines,

            GFLanguageManager.GetTextValue(2237), GFLanguageManager.GetTextValue(textId),
            5.0f, GuiScreenCaption.AnimationType.JumpIn, 20);
    }

    /// <summary>
    /// Multipliers for experience are set into prefab.
    /// Define value of experience there, it is multiplied.
    /// </summary>
    /// <param name="value"></param>
    public static void addExperience(ulong value)
    {
        // The value is scaled by 8 before it is added. For example, 100 adds 800.
        GameStats.AddExperience(value * 8);
    }

    /// <summary>
    /// Reports whether the game is in the dreamworld.
    /// </summary>
    public static bool isDreamworld()
    {
        return Game.isDreamworld;
    }

    /// <summary>
    /// Defined as the opposite of isDreamworld.
    /// </summary>
    public static bool isRealworld()
    {
        return !isDreamworld();
    }

    /// <summary>
    /// Unity's integer Range excludes p2. random(1, 4) returns 1, 2 or 3, and equal bounds return
    /// p1.
    /// </summary>
    public static int random(int p1, int p2)
    {
        return UnityEngine.Random.Range(p1, p2);
    }

    /// <summary>
    /// Opens the raid menu with false as the second argument. showWorldMap passes true.
    /// </summary>
    public static void showCenotaphMap()
    {
        GuiMain.Instance.SetRaidMenuEnable(true, false);
    }

    /// <summary>
    /// Opens the raid menu with true as the second argument.
    /// </summary>
    public static void showWorldMap()
    {
        GuiMain.Instance.SetRaidMenuEnable(true, true);
    }

    /// <summary>
    /// Resets skills, talents and attribute points on every playable actor whose uniqueName
    /// matches, because the loop does not stop at the first match.
    /// </summary>
    public static void resetPlayerStats(string player)
    {
        for(int i = 0; i < Game.playableActors.Length; i++)
        {
            if(Game.playableActors[i].uniqueName == player)
            {
                Game.playableActors[i].ResetSkillsAndTalents();
                Game.playableActors[i].ResetAttributePoints();
            }
        }
    }

}
