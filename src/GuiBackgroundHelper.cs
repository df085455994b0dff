/*
 * Each time it is enabled, sets the helper's size to the target's sizeDelta plus sizeOffset and
 * its position to the target's world position plus positionOffset. Example: a 200x50 target with
 * an offset of (10,10) gives 210x60.
 */
using UnityEngine;

public class GuiBackgroundHelper : MonoBehaviour
{
    public GameObject       target;
    public RectTransform    targetRect;
    public UnityEngine.UI.Image          helper;
    public RectTransform    helperRect;
    public Vector2          positionOffset  = Vector2.zero;
    public Vector2          sizeOffset      = Vector2.zero;
    
    //--------------------------------------------------------------------------
    private void OnEnable()
    {
        // Runs only when all four references are assigned; otherwise the helper is left as it is.
        if (target && helper && helperRect && targetRect)
        {
            helperRect.sizeDelta = targetRect.sizeDelta + sizeOffset;
            helper.transform.position = target.transform.position + new Vector3(positionOffset.x, positionOffset.y,0);
        }
    }
}
