using UnityEngine;

using Ionic.Zlib;

using FullSerializer;

/// <summary>
/// Simple class that hold a language string
/// The value is looked up through GFLanguageManager by its key
/// A negative key outputs the value "<ua>", a key without a loaded value outputs "<ut> (n)"
/// (n is the string's key)
/// </summary>
[System.Serializable]
public struct TranslatableText
{
    [HideInInspector]
    public int _key;

    public string text
    {
        get
        {
            return GetText();
        }
    }

    public string GetText()
    {
        // Negative keys mean no text assigned and skip the lookup.
        if (_key < 0) return "<ua>";

        string tmp = GFLanguageManager.GetTextValue(_key);

        // A null lookup shows the key so the missing entry can be found.
        if (tmp == null) return string.Format("<ut> ({0})", _key);

        return tmp;
    }
}
