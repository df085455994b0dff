/*
 * Handles one dialogue choice entry. A click plays the click sound and passes the clicked object
 * to DialogueController, while select and deselect events show or hide its highlight button and
 * gamepad area.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class GuiChoice : MonoBehaviour
{
    public GameObject guiChoiceButton;
    public Image questMarker;
    public Text text_km;
    public GameObject gamepadArea;

    void OnEnable()
    {
        guiChoiceButton.SetActive(false);
    }

    public void ClickChoice(GameObject obj)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_DIALOG_CLICK);
        DialogueController.Instance.ChoseChoices(obj);
    }

    public void OnSelect(BaseEventData eventData)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
        guiChoiceButton.SetActive(true);
        gamepadArea.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        guiChoiceButton.SetActive(false);
        gamepadArea.SetActive(false);
    }
}
