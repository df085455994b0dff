/*
 * Drives one row of a key-rebinding list, with a left label naming the action and a key label
 * showing its current keyboard or mouse binding. Refresh stores the InControl PlayerAction that
 * the other binding methods then read and change; until Refresh supplies an action, those methods
 * do nothing or return false or 0. Methods that change bindings call Refresh again to redraw the
 * row. Clicks are passed to the controls options screen singleton, and Selected and Deselected
 * show or hide the row's background highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiKeyBind : MonoBehaviour
{
    /// <summary>
    /// Picks which localized caption Refresh writes into leftText. The values are explicit because
    /// Unity stores an inspector-set enum field such as keyType as its integer, so renumbering an
    /// entry would remap rows already set up in scenes or prefabs.
    /// </summary>
    public enum KeyType
    {
        Skillslot1 = 0,
        Skillslot2 = 1,
        Skillslot3 = 2,
        Character1 = 3,
        Character2 = 4,
        Character3 = 5,
        Character4 = 6,
        Inventory = 7,
        Skills = 8,
        Map = 9,
        Journal = 10,
        HealSoul = 11,
        ManaSoul = 12,
        HighLight = 13,
        Walk = 14,
        StationaryAttack = 15,
        ZoomIn = 16,
        ZoomOut = 17,
        QuickSave = 18,
        QuickLoad = 19,
        RightMouseButton = 20,
        SwitchLeft = 21,
        SwitchRight = 22
    }

    public Image background;
    public Text leftText;
    public Text keyText;
    public KeyType keyType;

    /// <summary>
    /// Action shown and edited by this row. It stays null until Refresh sets it, and every binding
    /// method checks it before use.
    /// </summary>
    private InControl.PlayerAction m_action;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Puts a fixed localized text (id 1243) into the key label. The label shows a binding name
    /// again only when Refresh runs, as KeepBinding and SetBinding make it do.
    /// </summary>
    public void SetListeningText()
    {
        if (keyText)
        {
            keyText.text = GFLanguageManager.GetTextValue(1243);
        }
    }

    public void Refresh(InControl.PlayerAction action)
    {
        // Stored first so the row keeps the given action, even a null one, when the later early
        // return is taken.
        m_action = action;

        if (keyText)
        {
            // Default key text. It stays when the action is null or has no keyboard or mouse
            // binding.
            keyText.text = GFLanguageManager.GetTextValue(1249);
        }

        if (leftText)
        {
            // Every KeyType has a case here. A new enumerator added without a case leaves leftText
            // as it was.
            switch (keyType)
            {
                case KeyType.Skillslot1:
                    leftText.text = GFLanguageManager.GetTextValue(202854);
                    break;
                case KeyType.Skillslot2:
                    leftText.text = GFLanguageManager.GetTextValue(202855);
                    break;
                case KeyType.Skillslot3:
                    leftText.text = GFLanguageManager.GetTextValue(202856);
                    break;
                case KeyType.Character1:
                    leftText.text = GFLanguageManager.GetTextValue(202857);
                    break;
                case KeyType.Character2:
                    leftText.text = GFLanguageManager.GetTextValue(202858);
                    break;
                case KeyType.Character3:
                    leftText.text = GFLanguageManager.GetTextValue(202859);
                    break;
                case KeyType.Character4:
                    leftText.text = GFLanguageManager.GetTextValue(202860);
                    break;
                case KeyType.Inventory:
                    leftText.text = GFLanguageManager.GetTextValue(202861);
                    break;
                case KeyType.Skills:
                    leftText.text = GFLanguageManager.GetTextValue(202862);
                    break;
                case KeyType.Map:
                    leftText.text = GFLanguageManager.GetTextValue(202863);
                    break;
                case KeyType.Journal:
                    leftText.text = GFLanguageManager.GetTextValue(202864);
                    break;
                case KeyType.ManaSoul:
                    leftText.text = GFLanguageManager.GetTextValue(202866);
                    break;
                case KeyType.HealSoul:
                    leftText.text = GFLanguageManager.GetTextValue(202865);
                    break;
                case KeyType.HighLight:
                    leftText.text = GFLanguageManager.GetTextValue(202872);
                    break;
                case KeyType.StationaryAttack:
                    leftText.text = GFLanguageManager.GetTextValue(120066);
                    break;
                case KeyType.Walk:
                    leftText.text = GFLanguageManager.GetTextValue(204400);
                    break;
                case KeyType.ZoomIn:
                    leftText.text = GFLanguageManager.GetTextValue(204421);
                    break;
                case KeyType.ZoomOut:
                    leftText.text = GFLanguageManager.GetTextValue(204422);
                    break;
                case KeyType.QuickSave:
                    leftText.text = GFLanguageManager.GetTextValue(204425);
                    break;
                case KeyType.QuickLoad:
                    leftText.text = GFLanguageManager.GetTextValue(204426);
                    break;
                case KeyType.RightMouseButton:
                    leftText.text = GFLanguageManager.GetTextValue(204372);
                    break;
                case KeyType.SwitchLeft:
                    leftText.text = GFLanguageManager.GetTextValue(204424);
                    break;
                case KeyType.SwitchRight:
                    leftText.text = GFLanguageManager.GetTextValue(204423);
                    break;
            }
        }

        if (m_action == null)
        {
            return;
        }

        // Only the first keyboard or mouse binding is shown, and bindings for other devices are
        // skipped. For example, bindings [gamepad A, keyboard E, mouse left] show E, because the
        // break stops at E.
        for (int i = 0; i < m_action.Bindings.Count; i++)
        {
            if (m_action.Bindings[i].DeviceName == "Keyboard" || m_action.Bindings[i].DeviceName == "Mouse")
            {
                if (keyText)
                {
                    keyText.text = GetBindingName(m_action.Bindings[i]);
                    keyText.text.Replace("Num ", string.Empty);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Ends listening on the action and redraws, which replaces the text set by SetListeningText
    /// with the current binding name. Does nothing when no action is set.
    /// </summary>
    public void KeepBinding()
    {
        if (m_action != null)
        {
            m_action.StopListeningForBinding();
            Refresh(m_action);
        }
    }

    /// <summary>
    /// Returns false instead of throwing when no action has been set yet.
    /// </summary>
    public bool HasBinding(InControl.BindingSource binding)
    {
        if (m_action == null)
        {
            return false;
        }

        return m_action.HasBinding(binding);
    }

    /// <summary>
    /// Removes the first keyboard or mouse binding of the action. Any binding whose Name and
    /// DeviceName both match exludeBinding is skipped, so that binding is compared by value, not by
    /// reference. The loop breaks after one match, so the result is 0 or 1. With no action it
    /// returns 0 and leaves the label untouched.
    /// </summary>
    public int ClearPcBindings(InControl.BindingSource exludeBinding = null)
    {
        if (m_action != null)
        {
            // Removal runs as a second pass so the Bindings collection is not changed while it is
            // being indexed.
            System.Collections.Generic.List<InControl.BindingSource> toRemove = new System.Collections.Generic.List<InControl.BindingSource>();
            for (int i = 0; i < m_action.Bindings.Count; i++)
            {
                if (exludeBinding != null && m_action.Bindings[i].Name == exludeBinding.Name && m_action.Bindings[i].DeviceName == exludeBinding.DeviceName)
                {
                    continue;
                }

                if (m_action.Bindings[i].DeviceName == "Keyboard" || m_action.Bindings[i].DeviceName == "Mouse")
                {
                    toRemove.Add(m_action.Bindings[i]);
                    break;
                }
            }

            for (int i = 0; i < toRemove.Count; ++i)
            {
                m_action.RemoveBinding(toRemove[i]);
            }

            // The key label returns to the default text even when nothing was removed.
            keyText.text = GFLanguageManager.GetTextValue(1249);

            return toRemove.Count;
        }

        return 0;
    }

    public InControl.PlayerAction action
    {
        get { return m_action; }
    }

    /// <summary>
    /// Replaces all of the action's bindings, including those for other devices, with the single
    /// given one, then redraws. Does nothing without an action.
    /// </summary>
    public void SetBinding(InControl.BindingSource binding)
    {
        if (m_action != null)
        {
            m_action.ClearBindings();
            m_action.AddBinding(binding);
            Refresh(m_action);
        }
    }

    /// <summary>
    /// Plays the click sound, then hands this row to the options screen singleton if one exists.
    /// Without the singleton, the click only makes a sound.
    /// </summary>
    public void ButtonClicked()
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        if (GuiControlsOptionsScreen.Instance)
        {
            GuiControlsOptionsScreen.Instance.ButtonClicked(this);
        }
    }

    /// <summary>
    /// Turns on every child of the background and then the background itself.
    /// </summary>
    public virtual void Selected(Button button)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        if (background != null)
        {
            for (int i = 0; i < background.transform.childCount; i++)
            {
                background.transform.GetChild(i).gameObject.SetActive(true);
            }

            background.gameObject.SetActive(true);
        }
    }

    public virtual void Deselected()
    {
        // If the mouse is being held down on anything under this row's parent, the highlight
        // stays, so pressing a control inside the same row does not hide it.
        GameObject pressedButton = UnityEngine.EventSystems.CustomInputModule.MousePressing;
        if (pressedButton && UnityUtils.IsTransformChildRecursive(pressedButton.transform, this.transform.parent))
        {
            return;
        }

        if (background != null)
        {
            for (int i = 0; i < background.transform.childCount; i++)
            {
                background.transform.GetChild(i).gameObject.SetActive(false);
            }

            background.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts from the library's binding name. For a key binding, only the first key of its control
    /// decides whether the whole name is swapped for a localized one. For example, a binding whose
    /// first key is LeftShift shows the text with id 202879. Other keys and mouse bindings keep the
    /// library name.
    /// </summary>
    private string GetBindingName(InControl.BindingSource binding)
    {
        string controlName = binding.Name;

        InControl.KeyBindingSource keyBinding = binding as InControl.KeyBindingSource;
        if (keyBinding != null)
        {
            if (keyBinding.Control.Count > 0)
            {
                switch (keyBinding.Control.Get(0))
                {
                    case InControl.Key.RightShift:
                        controlName = GFLanguageManager.GetText(202878);
                        break;
                    case InControl.Key.LeftShift:
                        controlName = GFLanguageManager.GetText(202879);
                        break;
                    case InControl.Key.RightAlt:
                        controlName = GFLanguageManager.GetText(202880);
                        break;
                    case InControl.Key.LeftAlt:
                        controlName = GFLanguageManager.GetText(202881);
                        break;
                    case InControl.Key.RightControl:
                        controlName = GFLanguageManager.GetText(202882);
                        break;
                    case InControl.Key.LeftControl:
                        controlName = GFLanguageManager.GetText(202883);
                        break;
                    case InControl.Key.Tab:
                        controlName = GFLanguageManager.GetText(202884);
                        break;
                    case InControl.Key.Space:
                        controlName = GFLanguageManager.GetText(202885);
                        break;
                    case InControl.Key.Return:
                        controlName = GFLanguageManager.GetText(202886);
                        break;
                    case InControl.Key.Backspace:
                        controlName = GFLanguageManager.GetText(202887);
                        break;
                    case InControl.Key.Insert:
                        controlName = GFLanguageManager.GetText(202888);
                        break;
                    case InControl.Key.Home:
                        controlName = GFLanguageManager.GetText(202889);
                        break;
                    case InControl.Key.PageUp:
                        controlName = GFLanguageManager.GetText(202890);
                        break;
                    case InControl.Key.PageDown:
                        controlName = GFLanguageManager.GetText(202891);
                        break;
                    case InControl.Key.End:
                        controlName = GFLanguageManager.GetText(202892);
                        break;
                    case InControl.Key.Delete:
                        controlName = GFLanguageManager.GetText(202893);
                        break;
                    case InControl.Key.LeftArrow:
                        controlName = GFLanguageManager.GetText(202894);
                        break;
                    case InControl.Key.RightArrow:
                        controlName = GFLanguageManager.GetText(202895);
                        break;
                    case InControl.Key.UpArrow:
                        controlName = GFLanguageManager.GetText(202896);
                        break;
                    case InControl.Key.DownArrow:
                        controlName = GFLanguageManager.GetText(202897);
                        break;
                }
            }
        }

        // Removes every "Num " in the name, so "Num 5" is shown as "5".
        controlName = controlName.Replace("Num ", string.Empty);
        return controlName;
    }
}
