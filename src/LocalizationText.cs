/*
 * At Start, fills the sibling Text component with its key's translated string, unless the key is
 * negative or no Text exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour
{
    public TranslatableText textValue;

    private void Start()
    {
        Text componentText = GetComponent<Text>();

        if (componentText != null && textValue._key >= 0)
        {
            componentText.text = textValue.GetText();
        }

    }
}
