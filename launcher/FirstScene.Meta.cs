// The start's scene, meta step: what the developer console, the cheats, achievements, DLC, analytics
// and the screenshot tools look up in a played map: the HUD's screen caption (where the console's
// output and the game's on-screen messages go, GuiScreenCaption.Instance) unless an earlier step made
// it, the screenshot key's manager and the bark manager that a level-up asks (unless an earlier step
// made it), and the on-screen log of the console's `console` command. No art.
using UnityEngine;
using UnityEngine.UI;

public static partial class FirstScene
{
    static partial void BuildMeta(Map map)
    {
        // The developer's screenshot key (F6).
        Make("ScreenshotManager", typeof(ScreenshotManager));

        // A level-up (console `exp`, achievements, analytics) has the hero bark.
        if (Object.FindObjectOfType<BarkManager>() == null) Make("BarkManager", typeof(BarkManager));
    }

    static partial void BuildMetaGui(Map map)
    {
        MetaCaption(map.gui.gameObject);

        // The on-screen log that the console's `console` command writes to (it hides itself at Awake).
        GameObject log = Child(map.gui.gameObject, "GameConsole", typeof(RectTransform));
        GameConsole gameConsole = log.AddComponent<GameConsole>();
        gameConsole.textArea = MetaText(log, "text").gameObject;
        gameConsole.scrollbar = Child(log, "scrollbar", typeof(RectTransform), typeof(Scrollbar)).GetComponent<Scrollbar>();
    }

    // GuiScreenCaption: centre captions (two lines, one line, each also small), their backgrounds,
    // the side lines (top to bottom, 30 apart) and the four picked-item rows.
    static void MetaCaption(GameObject gui)
    {
        if (gui.GetComponentInChildren<GuiScreenCaption>(true) != null) return;
        GameObject root = Child(gui, "ScreenCaption", typeof(RectTransform));
        GuiScreenCaption caption = root.AddComponent<GuiScreenCaption>();
        caption.line_1 = MetaText(root, "line_1");
        caption.line_2 = MetaText(root, "line_2");
        caption.line_center = MetaText(root, "line_center");
        caption.line_small_1 = MetaText(root, "line_small_1");
        caption.line_small_2 = MetaText(root, "line_small_2");
        caption.line_small_center = MetaText(root, "line_small_center");
        caption.background_1 = MetaImage(root, "background_1");
        caption.background_1_small = MetaImage(root, "background_1_small");
        caption.background_2 = MetaImage(root, "background_2");
        caption.background_2_small = MetaImage(root, "background_2_small");
        caption.background_side = Child(root, "background_side", typeof(RectTransform));
        caption.side_text = new Text[5];
        for (int i = 0; i < caption.side_text.Length; i++)
        {
            caption.side_text[i] = MetaText(caption.background_side, "side_text_" + i);
            caption.side_text[i].rectTransform.anchoredPosition = new Vector2(0f, -30f * i);
        }
        caption.pickedItemMessage = new PickedItemMessage[4];
        for (int i = 0; i < caption.pickedItemMessage.Length; i++)
        {
            GameObject row = Child(root, "picked_item_" + i, typeof(RectTransform));
            PickedItemMessage m = row.AddComponent<PickedItemMessage>();
            m.background = MetaImage(row, "background");
            m.line1 = MetaText(m.background.gameObject, "line1");
            m.line2 = MetaText(m.background.gameObject, "line2");
            m.line3 = MetaText(m.background.gameObject, "line3");
            m.rec_line1_ico = m.line1.rectTransform;
            m.rec_line2_ico = m.line2.rectTransform;
            m.rec_line3_ico = m.line3.rectTransform;
            m.requiredLevelText = MetaText(m.background.gameObject, "required_level");
            m.icon = MetaImage(m.background.gameObject, "icon");
            m.iconBackground = MetaImage(m.background.gameObject, "icon_background");
            m.itemAttackImage = MetaImage(m.background.gameObject, "attack");
            m.itemArmorImage = MetaImage(m.background.gameObject, "armor");
            m.itemHealthImage = MetaImage(m.background.gameObject, "health");
            caption.pickedItemMessage[i] = m;
        }
    }

    static Text MetaText(GameObject parent, string name)
    {
        return Child(parent, name, typeof(RectTransform), typeof(Text), typeof(Outline)).GetComponent<Text>();
    }

    static Image MetaImage(GameObject parent, string name)
    {
        return Child(parent, name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }
}
