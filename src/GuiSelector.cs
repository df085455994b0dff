using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/*
 * Note: gameobject with this class should be
 * a child of sourceImage, and contain all the
 * active graphics.
 */
public class GuiSelector : MonoBehaviour
{
    /// <summary>
    /// The sprite assigned here doubles as the selection state; isSelected compares it against
    /// highlightedTexture.
    /// </summary>
    public Image sourceImage;
    public Sprite normalTexture;

    public Sprite highlightedTexture;

    public UnityEvent selectEvent;

    private void Awake()
    {
        // set as deselected initially
        Deselect();
    }


    public void Select(){
        sourceImage.sprite = highlightedTexture;
        // Every child of sourceImage is treated as a highlight-only graphic and is switched on
        // together with the sprite.
        for (int i = 0; i < sourceImage.transform.childCount; i++){            
            sourceImage.transform.GetChild(i).gameObject.SetActive(true);
        }

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);

        // invoke if not empty
        if (selectEvent != null)  {
            selectEvent.Invoke();
        }
    }

    public void Deselect(){

        // Special case for when mouse button is down and moves off the selector button:
        // Don't deselect until mouse button is released
        GameObject mousePressedGo = CustomInputModule.MousePressing;

        if (mousePressedGo != null)
        {
            // While the mouse is held on anything under this selector's parent, deselecting is
            // skipped, so the button stays highlighted.
            if (UnityUtils.IsTransformChildRecursive(mousePressedGo.transform, transform.parent))
            {
                return;
            }
        }

        sourceImage.sprite = normalTexture;

        for (int i = 0; i < sourceImage.transform.childCount; i++){            
            sourceImage.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This is only reliable when normalTexture and highlightedTexture are different sprites.
    /// </summary>
    public bool isSelected{
        get{ return sourceImage.sprite == highlightedTexture; }
    }
}
