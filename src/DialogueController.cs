/*
 * Runs an on-screen conversation panel: a question with speaker name and portrait, followed by a
 * column of choices whose positions and panel height come from measured text. InitDialogue clears
 * old choices, sets name and question, and (in the id overload) starts a voiceover; AddChoice is
 * then called once per choice and re-lays out the panel each time. A choice is picked by
 * selection, by number keys 1–9 in Update, or automatically once the voiceover ends with a single
 * choice. Picking one invokes, by reflection, a public static method named by the choice on the
 * type whose name is held in dialogueClass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class DialogueController : MonoBehaviour
{
    /// <summary>
    /// Data for one choice row. function names a public static method on the dialogueClass type,
    /// and clearing it disables the row. numberKM is shown in the row's text_km label. Because this
    /// is a struct, values read from the dictionary are copies.
    /// </summary>
    public struct DialogueChoice
    {
        public string text;
        public string function;
        public bool showMarker;
        public bool repeatable;
        public string numberKM;
    }

    // Singleton
    [HideInInspector]
    public static DialogueController Instance;

    // Element GUI
    public GameObject dialogue;
    public GameObject question;
    public GameObject choice;
    public GameObject name;
    public Image playerImage;
    public GameObject playerBackground;
    public Image actorImage;
    public GameObject actorBackground;

    // Sprite
    public Sprite[] loadSprite;

    /// <summary>
    /// Shared counter set back to 0 by every SetVisibleDialogue call.
    /// </summary>
    public static int choiceLastNumber = 0;

    // Height
    private float m_height;
    /// <summary>
    /// Floor for the panel height computed in ComputeSize.
    /// </summary>
    public float minimalHeight = 120f;
    /// <summary>
    /// Written by AddQuestion and read by ComputeSize, so the question must be set before choices
    /// are added for the layout to include it.
    /// </summary>
    public float m_questionHeight;

    // Element of choice
    private List<GameObject> choice_list = new List<GameObject>();
    /// <summary>
    /// Maps each spawned choice object to its data. Its keys follow choice_list, and the two are
    /// cleared together when a dialogue starts.
    /// </summary>
    private Dictionary<GameObject, DialogueChoice> choice_function = new Dictionary<GameObject, DialogueChoice>();
    /// <summary>
    /// Style passed to UnityUtils.ComputeSize whenever a name or choice height is measured.
    /// </summary>
    private GUIStyle m_styleForCompute = new GUIStyle();

    // Method Script
    private string m_dialogueClass = string.Empty;

    // Audio
    private AudioSource m_audio;

    /// <summary>
    /// Set by InitDialogue and mirrored by SetVisibleDialogue.
    /// </summary>
    public bool isActiveDialogue = false;

    /// <summary>
    /// Real time of the last AddChoice. ChoseChoices drops any pick made within 0.1 s of it.
    /// </summary>
    private float m_choiceDisplayTime = 0f;
    /// <summary>
    /// Raised by AddChoice so that Update re-applies the choice insets once on the next frame.
    /// </summary>
    private bool m_choiceSizeCompute = false;

    /// <summary>
    /// Set only by the question-id overload of InitDialogue.
    /// </summary>
    public int currentQuestionId { get; private set; }
    public string dialogueClass
    {
        get { return m_dialogueClass; }
        set { m_dialogueClass = value; }
    }
    /// <summary>
    /// Uses activeInHierarchy, so it is also false while SetHideDialogue has hidden the panel or
    /// while a parent object is inactive. In those states Update ignores number keys and selection.
    /// </summary>
    public bool visible
    {
        get
        {
            return dialogue.activeInHierarchy;
        }
    }

    private void Awake()
    {
        Instance = this;
        
        // Init UI
        playerImage.gameObject.SetActive(false);
        playerBackground.SetActive(false);

        // Paired with the unsubscribe in OnDestroy.
        VInput.onInputDeviceChanged += OnInputChange;
    }

    private void OnDestroy()
    {
        Instance = null;

        if (VInput.onInputDeviceChanged != null)
        {
            VInput.onInputDeviceChanged -= OnInputChange;
        }
    }

    //--------------------------------
    // Function public of dialogue
    //--------------------------------

    // Use this for initialization
    void Start()
    {
        // Hiding through SetVisibleDialogue also shows the main panel and the info bar, and resets
        // input.
        SetVisibleDialogue(false);
    }

    private void Update()
    {
        // Unity's object-to-bool conversion tests that the player object exists.
        bool playerExists = Game.player;
        // Auto-advance runs when exactly one choice is present and the voiceover has finished.
        // m_audio is null until _PlayInitialVoiceover assigns it, so this case waits for the voice
        // to start first.
        if (playerExists && dialogue && dialogue.activeSelf && m_audio != null && choice_list.Count == 1 && m_audio.isPlaying == false)
            StartCoroutine(WaitAndChoseFirstChoice(1.0f));

        if (visible && !Game.Instance.paused && !GuiMain.Instance.menuEnabled)
        {
            // Keeps controller focus on a choice, except while the game is paused or a menu is
            // open.
            EnsureSelection();
        }

        // Re-applies the 60 left and 40 right insets to every choice, one frame after the last
        // AddChoice.
        if (dialogue.activeSelf && m_choiceSizeCompute)
        {
            for (int i = 0; i < choice_list.Count; i++)
            {
                RectTransform itemRectTransform = choice_list[i].GetComponent<RectTransform>();
                itemRectTransform.offsetMin = new Vector2(60, itemRectTransform.offsetMin.y);
                itemRectTransform.offsetMax = new Vector2(-40, itemRectTransform.offsetMax.y);
            }
            m_choiceSizeCompute = false;
        }

        int choiceNumber;
        // Input.inputString holds the characters typed this frame. For example, "3" parses to 3
        // and picks index 2, while "12" typed in one frame parses to 12 and fails the range check.
        if (visible && IsPressQuickDialogueChoice && int.TryParse(Input.inputString, out choiceNumber) && choiceNumber >= 1 && choiceNumber <= 9)
        {
            ChoseChoice((choiceNumber - 1));
        }
    }

    /// <summary>
    /// True only on the frame a digit key from 1 to 9 goes down, on either the top row or the
    /// keypad.
    /// </summary>
    private bool IsPressQuickDialogueChoice
    {
        get
        {
            if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3) ||
                Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Alpha6) ||
                Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Alpha9) ||
                Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Keypad2) ||
                Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Keypad5) ||
                Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Keypad8) ||
                Input.GetKeyDown(KeyCode.Keypad9))
            {
                return true;
            }

            return false;
       }
    }

    /// <summary>
    /// Resolves the selected object to its choice data and runs its method. It returns early when
    /// the panel is hidden, when the pick comes within 0.1 s of the last AddChoice, or when no
    /// class or method name is set.
    /// </summary>
    public void ChoseChoices(GameObject obj_param, bool callRPC = true)
    {
        if (!visible)
            return;

        if (Time.realtimeSinceStartup - m_choiceDisplayTime < 0.1f)
            return;

        // An object not in the dictionary yields a default struct with a null function, which the
        // next check rejects.
        DialogueChoice dc = GetDialogueChoice(obj_param);

        if (string.IsNullOrEmpty(m_dialogueClass) || string.IsNullOrEmpty(dc.function))
            return;

        // Type.GetType returns null for a name it cannot resolve. Without an assembly-qualified
        // name, it searches only the calling assembly and the core library.
        Type dialogueScriptType = Type.GetType(m_dialogueClass);

        if (!string.IsNullOrEmpty(dc.function))
        {
            // Only public static methods are found, and Invoke passes no arguments, so the target
            // must take no parameters.
            MethodInfo method = dialogueScriptType.GetMethod(dc.function, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

            if (method != null)
            {
               
                method.Invoke(null, null);

                // A non-repeatable choice has its method name cleared, so picking the same row
                // again does nothing.
                if (!dc.repeatable)
                    ResetDialogueChoiceFunction(obj_param);

            }
        }

        // Cancels coroutines started on this component, such as a pending WaitAndChoseFirstChoice.
        StopAllCoroutines();
    }

    /// <summary>
    /// Zero-based index. Update maps key 1 to index 0.
    /// </summary>
    public void ChoseChoice(int objParamIdx, bool callRPC = true)
    {
        if (objParamIdx >= choice_list.Count)
            return;

        ChoseChoices(choice_list[objParamIdx], callRPC);
    }

    /// <summary>
    /// Starts a dialogue from text ids: actorName is a text id, and -1 leaves the name and portrait
    /// as the previous dialogue set them.
    /// </summary>
    public void InitDialogue(int questionId, int actorName)
    {
        isActiveDialogue = true;
        SetVisibleDialogue(true);

        // Clear element
        foreach (GameObject obj in choice_list)
        {
            Destroy(obj);
        }
        choice_list.Clear();
        choice_function.Clear();
        if (actorName == -1)
        {
            // 无名者对话
        }
        else
        {
            bool dummy;
            // When the flag comes back false, the portrait key is taken from ScriptConfig by actor
            // id instead. The displayed name is always the localized text of actorName.
            string actorNameValue = GFLanguageManager.GetActorNameValue(questionId, out dummy);
            if (!dummy)
            {
                actorNameValue = ScriptConfig.DialogueActorNames.ActorNameByID(actorName);
            }
            AddName(GFLanguageManager.GetTextValue(actorName), actorNameValue);
        }
        AddQuestion(questionId);

        // Play audio
        if (m_audio != null)
        {
            // Stops the previous voiceover before the new one is started for this question.
            m_audio.Stop();
            m_audio = null;
        }

        // Runs through Game.DoCoroutine, and m_audio is assigned only when the coroutine finishes.
        Game.DoCoroutine(_PlayInitialVoiceover(questionId));
        currentQuestionId = questionId;
    }

    public void AddQuestion(int textId)
    {
        this.AddQuestion(GFLanguageManager.GetTextValue(textId));
    }

    /// <summary>
    /// Plain-text variant: it starts no voiceover, leaves currentQuestionId unchanged and does not
    /// stop audio that is already playing.
    /// </summary>
    public void InitDialogue(string actor, string question)
    {
        isActiveDialogue = true;
        SetVisibleDialogue(true);

        // Clear element
        foreach (GameObject obj in choice_list)
        {
            Destroy(obj);
        }
        choice_list.Clear();
        choice_function.Clear();

        AddName(actor);
        AddQuestion(question);
    }

    public void AddName(string text)
    {
        AddName(text, text);
    }

    /// <summary>
    /// text is what is displayed, and actorName chooses the portrait. "Warrior" or "Shieldmaiden"
    /// shows the profile name and the player portrait in the player slot instead.
    /// </summary>
    public void AddName(string text, string actorName)
    {
        string compareString = actorName;

        bool isPlayerPortrait = false;
        Sprite img = null;

        if (actorName == "Warrior" || actorName == "Shieldmaiden")
        {
            name.GetComponent<Text>().text = VikingSerialization.currentProfile.name;
            img = GameStats.playerPortrait;
            isPlayerPortrait = true;
        }
        else
        {
            name.GetComponent<Text>().text = text;
        }

        if (img == null)
        {
            // Fallback lookup by sprite name with spaces removed, so "Old Man" matches a sprite
            // named "OldMan". This also runs for the player names when GameStats.playerPortrait is
            // null, and a match is then still shown in the player slot.
            foreach (Sprite sprite in loadSprite)
            {
                if (sprite.name == compareString.Replace(" ", string.Empty))
                {
                    img = sprite;
                    break;
                }
            }
        }

        // All four portrait objects are hidden first, so at most one slot shows, and none if no
        // sprite was found.
        playerBackground.SetActive(false);
        playerImage.gameObject.SetActive(false);
        actorBackground.SetActive(false);
        actorImage.gameObject.SetActive(false);

        if (img != null)
        {
            if (isPlayerPortrait)
            {
                playerBackground.SetActive(true);
                playerImage.gameObject.SetActive(true);
                playerImage.sprite = img;
            }
            else
            {
                actorBackground.SetActive(true);
                actorImage.gameObject.SetActive(true);
                actorImage.sprite = img;
            }
        }
    }

    public void AddQuestion(string text)
    {
        question.GetComponent<Text>().text = text;
        RectTransform Posedialoguequestion = question.gameObject.GetComponent<RectTransform>();

        Font computeFont = (GuiResources.Instance && GuiResources.Instance.dialogueFont) ? GuiResources.Instance.dialogueFont : null;
        // The font is null when GuiResources or its dialogue font is missing. The result also
        // feeds ComputeSize through m_questionHeight.
        m_questionHeight = CalcucalteHeightText(text, computeFont, question.GetComponent<Text>().fontSize, Posedialoguequestion.sizeDelta.x);

        Posedialoguequestion.sizeDelta = new Vector2(Posedialoguequestion.sizeDelta.x, m_questionHeight);
    }

    /// <summary>
    /// Spawns one choice row under the panel, sizes it, and re-lays out every row and the panel
    /// height.
    /// </summary>
    public void AddChoice(DialogueChoice choice_param)
    {
        if (choice == null || dialogue == null)
            return;

        GameObject goChoice = (GameObject)Instantiate(choice, new Vector3(0, 0, 0), Quaternion.identity);
        // Passing false keeps the prefab's local RectTransform values instead of preserving world
        // position.
        goChoice.transform.SetParent(dialogue.gameObject.transform, false);

        Text choiceText = goChoice.GetComponent<Text>();
        RectTransform posefacechoice = goChoice.gameObject.GetComponent<RectTransform>();

        choiceText.text = choice_param.text;

        float choiceHeight = UnityUtils.ComputeSize(choiceText.text, choiceText, m_styleForCompute, (GuiResources.Instance && GuiResources.Instance.dialogueFont) ? GuiResources.Instance.dialogueFont : null);
        posefacechoice.sizeDelta = new Vector2(posefacechoice.sizeDelta.x, choiceHeight);

        GuiChoice guiChoice = goChoice.GetComponent<GuiChoice>();

        if (guiChoice)
            guiChoice.guiChoiceButton.gameObject.SetActive(false);

        choice_list.Add(goChoice);

        if (VInput.gamepadConnectedOrConsole && EventSystem.current != null)
        {
            // With a gamepad or console, focus stays on the first row. The selection sound is
            // skipped only when that first row is added.
            if (choice_list.Count == 1) GuiAudio.SkipNextSound(true);
            EventSystem.current.SetSelectedGameObject(choice_list[0]);
        }
        // ComputeSize reads only choice_list, so it can run before the dictionary entry is added.
        ComputeSize();
        choice_function.Add(goChoice, choice_param);

        for (int i = 0; i < choice_list.Count; i++)
        {
            RectTransform itemRectTransform = choice_list[i].gameObject.GetComponent<RectTransform>();
            itemRectTransform.offsetMin = new Vector2(60, itemRectTransform.offsetMin.y);
            itemRectTransform.offsetMax = new Vector2(-40, itemRectTransform.offsetMax.y);
        }

        posefacechoice.offsetMin = new Vector2(60, posefacechoice.offsetMin.y);
        posefacechoice.offsetMax = new Vector2(-40, posefacechoice.offsetMax.y);

        if (!choice_param.showMarker)
        {
            guiChoice.questMarker.enabled = false;
        }
        else
        {
            guiChoice.questMarker.enabled = true;
            RectTransform rectTransfTxt = guiChoice.questMarker.GetComponent<RectTransform>();
            // Places the marker just after the text. For example, a preferred width of 300 gives
            // an x position of -380.
            rectTransfTxt.anchoredPosition = new Vector2(choiceText.preferredWidth - 680, rectTransfTxt.anchoredPosition.y);
        }

        // Starts the 0.1 s pick debounce and schedules the inset re-apply in Update.
        m_choiceDisplayTime = Time.realtimeSinceStartup;
        m_choiceSizeCompute = true;

        guiChoice.text_km.text = choice_param.numberKM;
    }

    /// <summary>
    /// The main panel and the info bar are shown exactly when the dialogue is hidden. Hiding also
    /// resets VInput.
    /// </summary>
    public void SetVisibleDialogue(bool value)
    {
        GuiMain.Instance.SetVisibleMainPanel(!value);
        dialogue.SetActive(value);
        isActiveDialogue = value;

        if (InfobarController.Instance)
            InfobarController.Instance.gameObject.SetActive(!value);

        if (value == false)
        {
            VInput.ResetInput();
        }

        ResetChoiceLastNumber();
    }

    /// <summary>
    /// Toggles only the panel object and stops the voiceover. isActiveDialogue, the main panel and
    /// the choices stay as they are.
    /// </summary>
    public void SetHideDialogue(bool value)
    {
        dialogue.SetActive(!value);
        if (value)
        {
            if (m_audio != null)
            {
                m_audio.Stop();
                m_audio = null;
            }
        }
    }

    /// <summary>
    /// Ignores out-of-range indexes and a missing EventSystem.
    /// </summary>
    public void SelectChoice(int idx)
    {
        if (choice_list.Count > 0 && idx < choice_list.Count && EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(choice_list[idx]);
        }
    }

    public static void ResetChoiceLastNumber()
    {
        choiceLastNumber = 0;
    }

    /// <summary>
    /// Closes the dialogue: it restores player input, stops the voice, and resets the camera to the
    /// follower if one is given, otherwise to the default unless resetCamera is false. It then
    /// unpauses the game and the player, restores the map and switches the audio snapshot.
    /// </summary>
    public void endDialogue(GameObject follower = null, bool resetCamera = true)
    {
        Game.player.SetIgnoreInput(false);
        DialogueController.Instance.SetVisibleDialogue(false);

        if (m_audio != null)
        {
            m_audio.Stop();
            m_audio = null;
        }

        if (follower != null)
        {
            Game.Instance.isometricCamera.Reset(follower);
        }
        else if (resetCamera)
        {
            Game.Instance.isometricCamera.Reset();
        }

        Game.Instance.SetPaused(false, true);
        Game.player.SetPaused(false);
        // The map goes back to its saved state, and the saved state is then cleared.
        GuiMain.Instance.SetMapEnabled(GuiMain.Instance.prevStateMapEnavle);
        GuiMain.Instance.prevStateMapEnavle = false;

        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80);
    }

    //--------------------------------
    // Function private of dialogue
    //--------------------------------

    private DialogueChoice GetDialogueChoice(GameObject clickChoice)
    {
        if (!choice_function.ContainsKey(clickChoice))
        {
            return new DialogueChoice();
        }

        return choice_function[clickChoice];
    }

    /// <summary>
    /// The struct is copied out, changed, and written back, because changing a dictionary value in
    /// place is not possible.
    /// </summary>
    private void ResetDialogueChoiceFunction(GameObject clickChoice)
    {
        if (choice_function.ContainsKey(clickChoice))
        {
            DialogueChoice dc = choice_function[clickChoice];
            dc.function = null;

            choice_function[clickChoice] = dc;
        }
    }

    // Compute the height of the text
    private int CalcucalteHeightText(string message, Font computeFont, int size, float width)
    {
        int returnValue = size;
        int currentWidth = 0;
        int lineStart = 0;

        char[] chars = message.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            bool found = false;

            foreach (CharacterInfo info in computeFont.characterInfo)
            {
                if (info.index == Convert.ToUInt16(chars[i]))
                {
                    currentWidth += info.advance;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                currentWidth += computeFont.fontSize;
            }

            // Example with size 20, width 100 and advances of 10: "aaaa bbbbbb c" overflows at the
            // sixth b (110). It wraps after the space at index 4 and returns 48.
            if ((int)width < currentWidth)
            {
                bool found_space = false;
                // When the line overflows, the code goes back to the last space and restarts after
                // it. The loop stops above the start of the current line, so a space there is never
                // a break point.
                for (int a = i; a > lineStart; a--)
                {
                    if (chars[a] == ' ')
                    {
                        currentWidth = 0;
                        returnValue += size + 8;
                        i = a;
                        lineStart = a + 1;
                        found_space = true;
                        break;
                    }
                }

                if (!found_space)
                {
                    // No space to break at: the overflowing character is moved to a new line and
                    // measured again, because i-- undoes the loop increment.
                    currentWidth = 0;
                    returnValue += size + 8;
                    lineStart = i;
                    i--;
                }
            }
        }

        return returnValue;
    }

    // Compute the size of rect transform
    private void ComputeSize()
    {
        // Stacks the layout vertically. It adds the name offset plus 20, the name height, the
        // question height plus 20, and then each row at -m_height. For example, a name at y -30
        // with height 25 and a question of 48 places the first row at -143.
        m_height = Math.Abs(name.GetComponent<RectTransform>().anchoredPosition.y) + 20;
        m_height += UnityUtils.ComputeSize(name.GetComponent<Text>().text, name.GetComponent<Text>(), m_styleForCompute, 
            (GuiResources.Instance && GuiResources.Instance.dialogueFont) ? GuiResources.Instance.dialogueFont : null);

        m_height += m_questionHeight + 20f;

        for (int i = 0; i < choice_list.Count; ++i)
        {
            RectTransform choicePose = choice_list[i].GetComponent<RectTransform>();
            Text choiceText = choice_list[i].GetComponent<Text>();

            choicePose.anchoredPosition = new Vector2(choicePose.anchoredPosition.x, -m_height);

            // With more than one row, every row, the last included, adds 10 of spacing below it.
            if (choice_list.Count > 1 && i < choice_list.Count)
                m_height += UnityUtils.ComputeSize(choiceText.text, choiceText, m_styleForCompute,
                    (GuiResources.Instance && GuiResources.Instance.dialogueFont) ? GuiResources.Instance.dialogueFont : null) + 10f;
            else
                m_height += UnityUtils.ComputeSize(choiceText.text, choiceText, m_styleForCompute,
                    (GuiResources.Instance && GuiResources.Instance.dialogueFont) ? GuiResources.Instance.dialogueFont : null);

            GUIContent content = new GUIContent(choiceText.text);

            GUIStyle currentStyle = new GUIStyle();
            currentStyle.font = (GuiResources.Instance && GuiResources.Instance.dialogueFont) ? GuiResources.Instance.dialogueFont : choiceText.font;
            currentStyle.fontSize = choiceText.fontSize;
            currentStyle.fontStyle = choiceText.fontStyle;

            Vector2 _size = currentStyle.CalcSize(content);
            // Width is the single-line text width plus 3, set to 559 once it goes above 558.
            float width = _size.x + 3;
            if (width > 558)
            {
                width = 559;                
            }
            choicePose.sizeDelta = new Vector2 (width,choicePose.sizeDelta.y);
        }

        // Bottom padding, then the minimalHeight floor, before the panel is resized.
        m_height += 25;
        if (m_height < minimalHeight) m_height = minimalHeight;

        RectTransform posefacedialogue = dialogue.gameObject.GetComponent<RectTransform>();
        posefacedialogue.sizeDelta = new Vector2(posefacedialogue.sizeDelta.x, m_height);
    }

    /// <summary>
    /// Picks the first row after the delay, through the same checks as a manual pick.
    /// </summary>
    private IEnumerator WaitAndChoseFirstChoice(float delay)
    {
        yield return new WaitForSeconds(delay);
        ChoseChoice(0);
    }

    private IEnumerator _PlayInitialVoiceover(int questionId)
    {
        // Holds the voiceover until the fake loading screen is gone.
        yield return new WaitWhile(() => IsFakeLoadingActive());

        VoiceoverManager.StopAllBarkVoiceovers(); // Stop playing any bark voiceovers

        // Play voiceover, use follower as voiceover source, if there is a follower
        // in camera. This is to have the voiceover sound from the follower. If follower is
        // not the source, use player.
        Vector3 voiceOverPlace = Game.player.transform.position;
        if (Game.camera && Game.camera.GetFollower() != null)
            voiceOverPlace = Game.camera.GetFollower().transform.position;

        // Assigning m_audio enables the single-choice auto-advance check in Update.
        m_audio = VoiceoverManager.PlayVoiceover(questionId, voiceOverPlace, VoiceoverManager.Priority.Normal, VoiceoverManager.VoiceoverType.Dialogue);
    }

    /// <summary>
    /// Returns 0 both for the first row and for an object not in the list.
    /// </summary>
    private int GetChoiceIndex(GameObject obj)
    {
        for (int label = 0; label < choice_list.Count; label++)
        {
            if (obj == choice_list[label])
                return label;
        }
        return 0;
    }

    /// <summary>
    /// Moves focus to the first row whenever the current selection is not one of the rows. It does
    /// nothing while a message box is visible.
    /// </summary>
    private void EnsureSelection()
    {
        if (MessageBox.visible)
            return;

        if (EventSystem.current == null)
            return;

        GameObject selected = EventSystem.current.currentSelectedGameObject;

        foreach (GameObject choice in choice_list)
        {
            if (choice == selected)
                return;
        }

        if (choice_list.Count > 0) {
            EventSystem.current.SetSelectedGameObject(choice_list[0]);
        }
    }

    private bool IsFakeLoadingActive()
    {
        return GuiFakeLoading.Instance != null  &&  GuiFakeLoading.Instance.gameObject.activeSelf;
    }

    public void OnInputChange(VInput.InputDevice newDevice)
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad && visible)
        {
        }
    }

}
