/// <summary>
/// Named text ids of the inventory screens. The id of the full-stash message is not in the
/// sources, so it is a placeholder that no text table entry has; GFLanguageManager shows it as a
/// missing key.
/// </summary>
public static class GuiLocalization
{
    public enum StaticTextIndexes
    {
        FULL_STASH = -1,
    }
}
