/*
 * Pairs a raid-menu map identifier with a UI RectTransform.
 */
using UnityEngine;

public class GuiMapLocationHelper : MonoBehaviour
{
    public GuiRaidMenu.MapIdentification  location;
    public RectTransform rect;
}
