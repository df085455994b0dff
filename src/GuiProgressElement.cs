/*
 * Shows a progress fill as a child of an overhead bar and later moves it back under a given
 * parent. Show sets the bar's visibleProgressElement flag and remembers the bar; Hide clears the
 * flag and forgets the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiProgressElement : MonoBehaviour
{
    public Image progressBarImage;

    private GuiOverHeadBar m_overHeadBar;

    private void Update()
    {
    }

    public void Hide(Transform parent)
    {
        gameObject.SetActive(false);
        transform.SetParent(parent, false);
        if ((bool) m_overHeadBar)
        {
            m_overHeadBar.visibleProgressElement = false;
            m_overHeadBar = null;
        }
    }

    public void Show(GuiOverHeadBar overheadBar, float progress)
    {
        transform.SetParent(overheadBar.transform, false);
        gameObject.SetActive(true);
        progressBarImage.fillAmount = progress;
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        m_overHeadBar = overheadBar;
        m_overHeadBar.visibleProgressElement = true;
    }
}
