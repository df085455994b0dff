/*
 * Runs the Graabak boss fight. A coroutine loop picks a random attack, shows a warning FX, places
 * the boss at the player's position or at an editor-configured hole, casts the matching skill,
 * then fades him out. He is targetable and damageable only between cast start and cast finish, and
 * during that window Update pins him to the stored pose. StartFight begins the loop once, and a
 * player wipe stops it. Dropping below 100 life in OnHit runs BossFight_End, which swaps in the
 * graabak_npc actor and calls BossFight_End02 by name after a delay.
 */
using System.Collections;
using UnityEngine;

public class graabak : ActorScript
{
    /// <summary>
    /// Seconds between StartFight and the first attack.
    /// </summary>
    public static readonly float InitialWait = 2f;
    /// <summary>
    /// Seconds between spawning the warning FX and the boss appearing to attack.
    /// </summary>
    public static readonly float AttackDelay = 1.0f;

    public static readonly float AfterAttackWait = 1f;

    /// <summary>
    /// Zero makes the boss appear instantly at the attack spot.
    /// </summary>
    public static readonly float FadeInDuration = 0f;

    public static readonly float FadeOutDuration = 0.75f;
    
    // Parameters from the editor
    public FX undegroundSmashWarningFX;
    /// <summary>
    /// Spawn points for the forward and breath attacks, each picked at random, so the array needs
    /// at least one entry whenever those attacks can be drawn.
    /// </summary>
    public Hole[] holes;

    /// <summary>
    /// The breath direction a hole allows; Both picks left or right at random on each cast.
    /// </summary>
    public enum HoleAttackSide
    {
        Both,
        Left,
        Right
    };
    [System.Serializable]
    public struct Hole
    {
        /// <summary>
        /// grabacTransform gives the pose the boss takes when attacking from this hole, and
        /// warningTransform is where its warning FX appears.
        /// </summary>
        public Transform grabacTransform;
        public Transform warningTransform;
        public FX warningFX;
        public HoleAttackSide attackSide;
    }

    public RPGEffect boostEffectAllPuppets;

    /// <summary>
    /// Non-null while the loop runs. StartFight checks it to avoid a second loop, and StopFighting
    /// clears it.
    /// </summary>
    private Coroutine m_fightCoroutine;

    /// <summary>
    /// Ends the while loop at its next check; StopFighting also stops the coroutine outright.
    /// </summary>
    private bool _fighting = false;
    private AIController m_ai;

    // Bossfight state
    private enum Skill
    {
    	UndergroundAttack,
    	ForwardStrike,
        ForwardDash,
    	FireBreath,
    	IceBreath,
    	PoisonBreath,
    }

    /// <summary>
    /// Attack families drawn with equal odds by GetRandomSkill before a concrete Skill is chosen
    /// within the family.
    /// </summary>
    private enum BaseSkill
    {
        UndergroundAttack,
        ForwardAttack,
        BreathAttack
    }

    /// <summary>
    /// Records whether gamepad lock-on was on the boss when HideSelection ran, so ReenableSelection
    /// can restore it.
    /// </summary>
    private bool _wasGamepadSelected = false;
    // Non editable variable used to update skill position while graabak is casting
    private bool _updatePosition;
    private Vector3 _skillPosition;
    // Similar with previous attribute, but used for skills which require rotation update
    private bool _updateRotation;
    private Quaternion _skillRotation;
    /// <summary>
    /// Set after each cast call; OnCastStart reads it to decide whether rotation must be pinned as
    /// well.
    /// </summary>
    private Skill _lastUsedSkill;
    /// <summary>
    /// When false, Update leaves the transform alone even during casts.
    /// </summary>
    public bool updatePositionRotationWhileCasting = true;

    public override void Start()
    {
        // The boss never walks or turns on his own, because the loop places him by teleporting. He
        // starts untargetable, and Start subscribes to cast starts and to player wipes.
        base.Start();
        m_actor.minimumLife = 10f;
        m_actor.canMove = false;
        m_actor.canTurn = false;
        m_actor.agent.enabled = false;

        m_ai = m_actor as AIController;
        m_ai.onCastStart += OnCastStart;
        m_ai.MakeTargettable(false);

        Game.Instance.wipeHappened += OnPlayerDeath;
    }
    // Update is used to teleport Graabak to the prefered position
    public void Update()
    {
        if (updatePositionRotationWhileCasting)
        {
            if (_updatePosition)
                m_actor.transform.position = _skillPosition;

            if (_updateRotation)
                m_actor.transform.rotation = _skillRotation;
        }
    }
    /// <summary>
    /// Schedules BossFightBarks after 4 s, switches every playable character to dream-world
    /// switching, and starts the loop.
    /// </summary>
    public void StartFight()
    {
        // Do not restart fights
        if (m_fightCoroutine != null)
        {
            return;
        }
        ScriptShadows.wait(4f, "graabak", "BossFightBarks");
        foreach (PlayerController script in Game.playableActors)
        {
            if (script == null) continue;
            script.switcherType = WorldType.DREAMWORLD;
        }
        _fighting = true;
        m_fightCoroutine = Game.DoCoroutine(BossfightUpdate());
        // Removes the boost effect and re-adds it only when actor switching is allowed and
        // currentchapter is below 6. The boss ends untargetable and damage-immune until a cast
        // starts.
        m_actor.RemoveRPGEffect(boostEffectAllPuppets, m_actor.gameObject);

        m_ai.MakeTargettable(true);
        m_ai.RemoveImmunity(Actor.ImmunityType.Damage);

        if (Game.canSwitchActors && Script.quest.getQuestHelperState("currentchapter") < 6)
        {
            m_actor.AddRPGEffect(boostEffectAllPuppets, m_actor.gameObject);
        }

        m_ai.MakeTargettable(false);
        m_ai.AddImmunity(Actor.ImmunityType.Damage);

        // reset minimal height override
        m_actor.GetComponent<Outline>().minimumHeightOverride = Script.getHelper("boss_ground").transform;
    }

    // OnCastStart is used to set the skill's position to the ground so graabak wont start the attack underground
    private void OnCastStart(ActiveRPGSkill skill)
    {
        // Opens the hit window for the length of the cast.
        m_ai.MakeTargettable(true);
        m_ai.RemoveImmunity(Actor.ImmunityType.Damage);
        m_ai.SetHealthBar(false);

        _updatePosition = true;

        // There are few skills that need to be rotated at their initialization too
        switch (_lastUsedSkill)
        {
            case Skill.ForwardStrike:
                _updateRotation = true;
                break;
            case Skill.ForwardDash:
                _updateRotation = true;
                break;
            case Skill.FireBreath:
                _updateRotation = true;
                break;
            case Skill.IceBreath:
                _updateRotation = true;
                break;
            case Skill.PoisonBreath:
                _updateRotation = true;
                break;
        }
    }
    /// <summary>
    /// Reverses OnCastStart. Releasing the pin matters for the underground branch, because while
    /// _updatePosition stayed true Update would overwrite its sinking movement.
    /// </summary>
    public override void OnCastFinished(RPGActor source, ActiveRPGSkill skill)
    {
        m_ai.MakeTargettable(false);
        m_ai.AddImmunity(Actor.ImmunityType.Damage);

        if (InfobarController.Instance != null)
        {
            InfobarController.Instance.HideHealtBar(m_ai);
        }
        _updatePosition = false;
        _updateRotation = false;
    }

    /// <summary>
    /// Subscribed to Game.Instance.wipeHappened in Start.
    /// </summary>
    private void OnPlayerDeath()
    {
        StopFighting();
    }
    /// <summary>
    /// With no loop running, only the flag and the music change.
    /// </summary>
    private void StopFighting()
    {
        _fighting = false;
        if (m_fightCoroutine != null)
        {
            Game.DoStopCoroutine(m_fightCoroutine);
            m_fightCoroutine = null;
        }
        MusicPlayer.Play("common");
    }

    /// <summary>
    /// Each round picks a skill, warns, waits AttackDelay, appears, casts, holds for 4 to 4.5 s,
    /// fades out, then waits AfterAttackWait. The repeated WaitUntil(isEnabled) calls pause the
    /// sequence whenever the actor is disabled.
    /// </summary>
    private IEnumerator BossfightUpdate()
    {
        yield return new WaitForSeconds(InitialWait);

        while (_fighting)
        {
            m_actor.SetXRayEnabled(false);
            Skill skillToCast = GetRandomSkill();

            m_actor.agent.enabled = false;

            switch (skillToCast)
            {
                // This attack is special, because graabak needs to lock on player's position and after disappear with the skill he must stay underground
                // so it must be played just once
                // Hence the code looks longer in comparison with the other cases in switch
            	case Skill.UndergroundAttack:
					// The position is read once, so the attack lands where the player stood when
					// it was chosen, not where they are after the delay.
					Vector3 castPosition = Game.player.transform.position;
					m_actor.TeleportTo(castPosition);
                    _skillPosition = castPosition;
					FX.Spawn(undegroundSmashWarningFX, castPosition, Quaternion.identity);
					yield return new WaitUntil(() => m_actor.isEnabled);
					yield return new WaitForSeconds(AttackDelay);
					yield return new WaitUntil(() => m_actor.isEnabled);
					m_actor.FadeIn(FadeInDuration, null);
					CastSkill(skillToCast);
                    _lastUsedSkill = skillToCast;
                    ReenableSelection();
                    yield return new WaitUntil(() => m_actor.isEnabled);
					yield return new WaitForSeconds(4.0f);
					yield return new WaitUntil(() => m_actor.isEnabled);
					m_actor.FadeOut(FadeOutDuration);
                    HideSelection();
					// Sinks the boss 2 units per second for about 2 seconds, ending about 4 units
					// below castPosition; at t = 1 he is 2 units down.
					float t = 0;
					while (t < 2f)
					{
						// Re-disabled every step so the nav agent cannot take over positioning
						// during the sink.
						m_actor.agent.enabled = false;
						m_actor.transform.position = castPosition - Vector3.up * t * 2.0f;
						t += Time.deltaTime;
						yield return new WaitUntil(() => m_actor.isEnabled);
						yield return new WaitForEndOfFrame();
					}
                    break;
                case Skill.ForwardStrike:
                case Skill.ForwardDash:
                    // Integer Random.Range excludes the upper bound, so any index from 0 to Length
                    // - 1 can be drawn.
                    Hole randomHole = holes[Random.Range(0, holes.Length)];
                    FX.Spawn<FX>(randomHole.warningFX, randomHole.warningTransform).temporary = true;
                    yield return new WaitUntil(() => m_actor.isEnabled);
					yield return new WaitForSeconds(AttackDelay);
					yield return new WaitUntil(() => m_actor.isEnabled);
					m_actor.FadeIn(FadeInDuration, null);
					m_actor.TeleportTo(randomHole.grabacTransform.position);
					m_actor.transform.rotation = randomHole.grabacTransform.rotation;
                    // Stored so Update can hold this pose once the cast starts.
                    _skillRotation = randomHole.grabacTransform.rotation;
                    _skillPosition = randomHole.grabacTransform.position;
                    CastSkill(skillToCast);
                    _lastUsedSkill = skillToCast;
                    ReenableSelection();
                    yield return new WaitUntil(() => m_actor.isEnabled);
					yield return new WaitForSeconds(4.5f);
					yield return new WaitUntil(() => m_actor.isEnabled);
					m_actor.FadeOut(FadeOutDuration);
                    HideSelection();
                    break;

                case Skill.FireBreath:
                case Skill.IceBreath:
                case Skill.PoisonBreath:
                    int holeIdx = Random.Range(0, holes.Length);
                    Hole randomBreathHole = holes[holeIdx];
                    FX warning = FX.Spawn(randomBreathHole.warningFX, randomBreathHole.warningTransform).GetComponent<FX>();
                    warning.temporary = true;
                    warning.followTransform = randomBreathHole.warningTransform;
                    yield return new WaitUntil(() => m_actor.isEnabled);
                    yield return new WaitForSeconds(AttackDelay);
                    yield return new WaitUntil(() => m_actor.isEnabled);
                    m_actor.FadeIn(FadeInDuration, null);
                    m_actor.TeleportTo(randomBreathHole.grabacTransform.position);
                    m_actor.transform.rotation = randomBreathHole.grabacTransform.rotation;
                    _skillPosition = randomBreathHole.grabacTransform.position;
                    _skillRotation = randomBreathHole.grabacTransform.rotation;
                    // Breath names carry a side suffix. For example, FireBreath at a Left hole
                    // casts graabak_fire_breath_left, and at a Both hole the suffix is _left or
                    // _right with even odds.
                    string skillName = GetSkillName(skillToCast);
                    skillName += GetAttackSideId(randomBreathHole.attackSide);
                    Script.actor.cast("graabak", skillName, null);
                    _lastUsedSkill = skillToCast;
                    m_actor.TeleportTo(randomBreathHole.grabacTransform.position);
                    m_actor.transform.rotation = randomBreathHole.grabacTransform.rotation;
                    ReenableSelection();
                    yield return new WaitUntil(() => m_actor.isEnabled);
					yield return new WaitForSeconds(4f);
					yield return new WaitUntil(() => m_actor.isEnabled);
					m_actor.FadeOut(FadeOutDuration);
                    HideSelection();
                    break;
            }
            yield return new WaitForSeconds(AfterAttackWait);
            yield return new WaitUntil(() => m_actor.isEnabled);
        }
    }

    /// <summary>
    /// Both, and any unlisted value, fall through to a coin flip.
    /// </summary>
    private string GetAttackSideId(HoleAttackSide side)
    {
        switch (side)
        {
            case HoleAttackSide.Both:
            default:
                return (Random.value > 0.5f) ? "_left" : "_right";
            case HoleAttackSide.Left:
                return "_left";
            case HoleAttackSide.Right:
                return "_right";
        }
    }

    private void CastSkill(Skill skill)
    {
		Script.actor.cast("graabak", GetSkillName(skill), null);
    }

    /// <summary>
    /// Unlisted values, ForwardDash among them, map to graabak_forward_dash through the default
    /// case.
    /// </summary>
    private string GetSkillName(Skill skill)
    {
		switch (skill)
		{
		default:
			return "graabak_forward_dash";
		case Skill.UndergroundAttack:
			return "graabak_underground_attack";
		case Skill.ForwardStrike:
			return "graabak_forward_strike";
		case Skill.FireBreath:
			return "graabak_fire_breath";
		case Skill.IceBreath:
			return "graabak_ice_breath";
		case Skill.PoisonBreath:
			return "graabak_poison_breath";
		}
    }

    /// <summary>
    /// Two-stage draw. Each family has a 1/3 chance, so UndergroundAttack is 1/3, each forward
    /// skill 1/6 and each breath 1/9.
    /// </summary>
    private Skill GetRandomSkill()
    {
        switch ((BaseSkill)Random.Range(0, System.Enum.GetValues(typeof(BaseSkill)).Length))
        {
            case BaseSkill.UndergroundAttack:
                return Skill.UndergroundAttack;
            case BaseSkill.ForwardAttack:
                return (Random.value > 0.5f) ? Skill.ForwardDash : Skill.ForwardStrike;
            case BaseSkill.BreathAttack:
                switch (Random.Range(0, 3))
                {
                    default:
                        return Skill.FireBreath;
                    case 1:
                        return Skill.IceBreath;
                    case 2:
                        return Skill.PoisonBreath;
                }
        }
        // Reached only if the drawn family matches no case.
        return Skill.UndergroundAttack;
    }
    
    /// <summary>
    /// Stops the loop and sets ch3_graabak_bossfight_active to 3 before the first yield, so further
    /// hits cannot start a second ending. After 1 s it swaps the boss for graabak_npc pinned in
    /// place, moves the player, forces the spirit character and wakes the NPC. BossFight_End02
    /// follows 2 s later.
    /// </summary>
    public IEnumerator BossFight_End()
    {
		StopFighting();
		ScriptShadows.fade_in(1, 1);
		Script.quest.setQuestHelperState("ch3_graabak_bossfight_active", 3);
		yield return new WaitForSeconds(1);
        
		ScriptShadows.disable_controls();
		ScriptShadows.teleport_player("player_after_bf_position");
		Script.camera.cameraFollowPlayerInstantly();
		ScriptShadows.disable_actor("graabak");
		ScriptShadows.enable_actor("graabak_npc");
		Script.actor.pinTo("graabak_npc", "graabak_pin_point", false);

		AIController graabakNpcAI = Script.actor.getActor("graabak_npc") as AIController;
		yield return new WaitForSeconds(0.1f);
		ScriptShadows.teleport_player("ch3_r_dialoguebox");
        if (!ScriptShadows.is_player("spirit"))
        {
            ScriptShadows.switch_to_player("spirit", false);
        }
        Script.quest.setQuestHelperState("ch3_graabak_portal", 2);
		Script.actor.setTrigger("graabak_npc", "wakeup");		
		ScriptShadows.wait(2, "graabak", "BossFight_End02");
    }
    
    /// <summary>
    /// Gives every playable character except devourer_meta real-world switching again and opens the
    /// barrier rock and roots. It then returns control and picks the chapter 6 dialogue when
    /// main6_9 is exactly 5.
    /// </summary>
    public static void BossFight_End02()
    {
    	ScriptShadows.fade_out(0, 1);
        ScriptShadows.enable_playerswitch(true);
        foreach (PlayerController script in Game.playableActors)
        {
            if (script == null) continue;
            if (script.uniqueName == "devourer_meta") continue;
            script.switcherType = WorldType.REALWORLD;
        }
        ScriptShadows.hide_object("ch3_r_barrierrock");
        ScriptShadows.disable_interaction("ch3_r_barrierrock");
        Script.playHelperAnimation("bf_roots_2_helper", "open");
        Script.fx.spawnFX("fx_vines_appear_spawner", "boss");
        ScriptShadows.remove_obstacle("ch3_r_barrierrock_kolizia");
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        if (Script.quest.getQuestState("main6_9") != 5)
        {
            ScriptShadows.start_dialogue("dialogue_graabak_endfight", true);
        }
        else
        {
            ScriptShadows.start_dialogue("dialogue_graabak_ch6", true);
        }
    }

    /// <summary>
    /// Called by name 4 s after StartFight, it activates quest main3_15 at state 2. With
    /// ch3_graabak_sparing at 2, each enabled character among Kalig, eria and archer shows a popup
    /// and schedules BossFightBarks02 after the delay that popup call returns, so several
    /// follow-ups can be queued. Otherwise the boss shows his own popup.
    /// </summary>
    public static void BossFightBarks()
    {
        Script.quest.setQuestState("main3_15", 2);
		Script.quest.setQuestActive("main3_15", true);
        if (Script.quest.getQuestHelperState("ch3_graabak_sparing") == 2)
        {
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#10790", 3, VoiceoverManager.Priority.High), "graabak", "BossFightBarks02");
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#10781", 3, VoiceoverManager.Priority.High), "graabak", "BossFightBarks02");
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.wait(ScriptShadows.add_player_popup("#11650", 3, VoiceoverManager.Priority.High), "graabak", "BossFightBarks02");
			}
		}
        else
        {
            ScriptShadows.add_actor_popup("graabak", "#11161", 3);
        }
    }

    /// <summary>
    /// Runs only with manual gamepad targeting on; records whether the lock was on the boss before
    /// targeting is disabled.
    /// </summary>
    private void HideSelection()
    {
        if (GamepadManualTargeting.Instance && GamepadManualTargeting.Instance && Game.ManualGamepadTargeting)
        {
            _wasGamepadSelected = GamepadManualTargeting.Instance.CurrentLockedTarget == m_actor;
            GamepadManualTargeting.Instance.DisableTargeting();
        }
    }
    /// <summary>
    /// Restores the lock only if HideSelection recorded it, then clears the record so it is applied
    /// once.
    /// </summary>
    private void ReenableSelection()
    {
        if (GamepadManualTargeting.Instance && _wasGamepadSelected)
        {
            if (GamepadManualTargeting.Instance)
            {
                GamepadManualTargeting.Instance.SetTarget(m_actor);
                GamepadManualTargeting.Instance.IsLockingActive = true;
            }
            _wasGamepadSelected = false;
        }
    }
    
    public static void BossFightBarks02()
    {
        ScriptShadows.add_actor_popup("graabak", "#11162", 3);
    }

    public override void OnInteract() { }
    /// <summary>
    /// Any hit that leaves life under 100 ends the fight, unless state 3 shows the ending has
    /// already begun.
    /// </summary>
    public override void OnHit(float damage)
    {
        if (m_actor.life < 100.0f && Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") != 3)
        {
            Game.DoCoroutine(BossFight_End());
            return;
        }
    }

    public override void OnDeath() { }
}
