/*
 * Holds the icon, stack background and stack count text for one effect entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiRPGEffectObject : MonoBehaviour
{
    public Image rpgEffectIcon;
    public Image stacksBackground;
    public Text stacksText;
}
