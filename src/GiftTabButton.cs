/*
 * Drives one gift tab. GiftTabAccept activates giftNode and gives it EventSystem focus,
 * GiftTabBack deactivates and unselects every node in giftNodes, and Select and Deselect restyle
 * the tab icon. Deselect also hides mainRootIco, which only SelectActualRoot turns back on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GiftTabButton : MonoBehaviour
{
    public GuiHexaControl giftNode;

    public List<GuiHexaControl> giftNodes = new List<GuiHexaControl>();

    public Sprite onIco;
    public Sprite offIco;
    public Image imgIco;

    public GameObject mainRootIco;

    bool m_moved;
    GuiSelector m_selectable;

    // Use this for initialization
    void Start ()
    {
        m_selectable = GetComponentInChildren<GuiSelector>();
    }
    // Update is called once per frame
    void Update ()
    {

		
	}

    #region Public Events

    /// <summary>
    /// Does nothing when giftNode is unassigned.
    /// </summary>
    public void GiftTabAccept()
    {
        if (giftNode != null)
        {
            giftNode.isActive = true;
            
            EventSystem.current.SetSelectedGameObject(giftNode.gameObject);
            giftNode.select = true;
            VInput.ResetInput();
        }
    }

    public void GiftTabBack()
    {
        foreach(GuiHexaControl node in giftNodes)
        {
            node.isActive = false;
            node.select = false;
        }
    }

    public void Select()
    {
        // A selected tab shows onIco at full opacity, while Deselect uses offIco at alpha 0.5.
        imgIco.sprite = onIco;

        Color color = imgIco.color;
        color.a = 1;
        imgIco.color = color;
    }

    public void Deselect()
    {
        mainRootIco.SetActive(false);
        imgIco.sprite = offIco;

        Color color = imgIco.color;
        color.a = 0.5f;
        imgIco.color = color;
    }

    public void SelectActualRoot()
    {
        mainRootIco.SetActive(true);
    }

    #endregion
}
