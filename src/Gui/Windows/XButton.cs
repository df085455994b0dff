/*
 * Close-button handler: ignored while a tutorial message is visible. It calls the static OnClick
 * if one is set, otherwise closes all windows and shows the main panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Windows
{
    public class XButton : MonoBehaviour
    {
        public delegate void ClickedDelegate();
        /// <summary>
        /// Static, so one handler is shared by every XButton; assigning it replaces the previous
        /// handler.
        /// </summary>
        public static ClickedDelegate OnClick;

        public void Clicked()
        {
            if (TutorialMessage.visible == true)    //Disallow pressing XButton while tutorial is active
                return;

            if (OnClick == null)
            {
                if (GuiMain.Instance)
                {
                    GuiMain.Instance.CloseAllWindow();
                    GuiMain.Instance.SetVisibleMainPanel(true);
                }
            }
            else
                OnClick();
        }
    }
}
