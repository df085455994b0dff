/*
 * Builds a two-level list of main lines, each with child sub lines, and lays them out top to
 * bottom as instantiated UI objects. Callers add lines with AddMainComponent and AddSubComponent.
 * RenderList then places every main line and, for expanded ones, their children, stacking each by
 * its height plus offsetVerticalLine and indenting children by offsetHorizontalSubLine. Sub line
 * objects of collapsed or reset entries are deactivated and kept in m_tempGraphiscSubLine, and
 * CreateSubLine takes from that pool before instantiating. ChangeVisibilityChild flips one main
 * line's expansion and renders again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiSortableList : MonoBehaviour
{
    /// <summary>
    /// Lines placed by the last RenderList, counting main lines plus the children of expanded ones.
    /// </summary>
    private int m_componentsCount = 0;

    // Customized data
	[Header("Component to List")]
	public GameObject mainLineGameobject;
	public GameObject subLineGameobject;

	public Sprite openMainElement;
	public Sprite closeMainElement;

	public Sprite mainLineSprite;
	public Sprite subLineSprite;

	public float offsetVerticalLine;
	public float offsetHorizontalSubLine;

    [HideInInspector]
    private List<MainLine> m_listOfComponents = new List<MainLine>();

    // Cached data
    private List<GameObject> m_tempGraphiscMainLine = new List<GameObject>();
    /// <summary>
    /// Inactive sub line objects waiting to be reused by CreateSubLine.
    /// </summary>
    private List<GameObject> m_tempGraphiscSubLine = new List<GameObject>();

    public List<MainLine> listOfComponents { get { return m_listOfComponents; } }

    public int countOfComponents { get { return m_componentsCount; } }

    public class MainLine
    {
        public int name;
        public int description;
        public bool showChild;
        public GameObject graphicsObject;
        public List<SubLine> childs = new List<SubLine>();

        public MainLine(int name, int description)
        {
            this.name = name;
            this.description = description;
        }
    }

    public class SubLine
    {
        public int name;
        public int description;
        public GameObject graphicsObject;
        /// <summary>
        /// Caller data. When a SubLine is built from it, name and description stay 0.
        /// </summary>
        public object infoSubline;

        public SubLine(int name, int description)
        {
            this.name = name;
            this.description = description;
        }

        public SubLine(object infoSubline)
        {
            this.infoSubline = infoSubline;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
    /*
     * Add main component to the list
     */
    public void AddMainComponent(int text)
    {
        m_listOfComponents.Add(new MainLine(text, 0));
    }

    /// <summary>
    /// The parent is matched with Equals, which for MainLine is reference identity. Only the first
    /// match gets the child, and a parent not in the list gets nothing.
    /// </summary>
    public void AddSubComponent(MainLine parent, object infoSubline = null)
    {
        foreach (var item in m_listOfComponents)
        {
            if (item.Equals(parent))
            {
                if (infoSubline == null)
                {
                    item.childs.Add(new SubLine(0, 0));
                }
                else
                {
                    item.childs.Add(new SubLine(infoSubline));
                }

                break;
            }
        }
    }

    /// <summary>
    /// Returns null for an index at or past the end of the list.
    /// </summary>
    public MainLine GetMainComponent(int orderInList)
    {
        if (orderInList < m_listOfComponents.Count)
            return m_listOfComponents[orderInList];
        else
            return null;
    }

    /// <summary>
    /// Removes all children but keeps the main lines and their objects. Child objects are
    /// deactivated and pooled, and children without an object are simply dropped.
    /// </summary>
    public void Reset()
    {
        foreach (var item in m_listOfComponents)
        {
            foreach (var child in item.childs)
            {
                if (child == null || child.graphicsObject == null)
                    continue;

                m_tempGraphiscSubLine.Add(child.graphicsObject);

                if (child.graphicsObject != null)
                    child.graphicsObject.SetActive(false);
            }
            item.childs.Clear();
        }
    }

    //this is just for inherit classes
    public virtual void ClickChild() {

    }

    /// <summary>
    /// Main line objects are cloned from mainLineGameobject under this transform and are never
    /// pooled.
    /// </summary>
    public virtual GameObject CreateMainLine(MainLine mainLine)
    {
        GameObject newItem = Instantiate(mainLineGameobject, new Vector3(0, 0, 0), Quaternion.identity, this.gameObject.transform);

        return newItem;
    }

    /// <summary>
    /// Reuses the first pooled object if there is one, otherwise clones subLineGameobject. A reused
    /// object is still inactive until RenderList activates it.
    /// </summary>
    public virtual GameObject CreateSubLine(SubLine subLine)
    {
        GameObject newItem = null;
        if (m_tempGraphiscSubLine.Count > 0)
        {
            newItem = m_tempGraphiscSubLine[0];
            m_tempGraphiscSubLine.Remove(newItem);
        }
        else
        {
            newItem = Instantiate(subLineGameobject, new Vector3(0, 0, 0), Quaternion.identity, this.gameObject.transform);
        }
        return newItem;
    }

    /// <summary>
    /// Example with offsetVerticalLine 5: main A, 30 high and expanded, sits at y 0 and summation
    /// becomes 35. Its 20-high child sits at (offsetHorizontalSubLine, -35) and summation becomes
    /// 60. The next main line then sits at y -60.
    /// </summary>
    public void RenderList()
    {
        m_componentsCount = 0;
        float summation = 0f;
        foreach (var item in m_listOfComponents)
        {
            if (item.graphicsObject == null)
            {
                item.graphicsObject = CreateMainLine(item);
            }

            item.graphicsObject.SetActive(true);
            m_componentsCount++;

            item.graphicsObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -summation);
            summation += item.graphicsObject.GetComponent<RectTransform>().rect.height + offsetVerticalLine;

            if (item.showChild)
            {
                foreach (var child in item.childs)
                {
                    if (child == null)
                        continue;

                    if (child.graphicsObject == null)
                    {
                        child.graphicsObject = CreateSubLine(child);
                    }

                    m_componentsCount++;

                    child.graphicsObject.SetActive(true);
                    child.graphicsObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetHorizontalSubLine, -summation);
                    summation += child.graphicsObject.GetComponent<RectTransform>().rect.height + offsetVerticalLine;
                }
            }
            else
            {
                // Collapsed children keep their data, but their objects go back to the pool and
                // the reference is cleared, so expanding them later goes through CreateSubLine
                // again.
                foreach (var child in item.childs)
                {
                    if (child == null || child.graphicsObject == null)
                        continue;

                    m_tempGraphiscSubLine.Add(child.graphicsObject);

                    if (child.graphicsObject != null)
                        child.graphicsObject.SetActive(false);

                    child.graphicsObject = null;
                }
            }
        }
    }

    /// <summary>
    /// The main line is found by its graphics object, and only the first match is toggled. The list
    /// is rendered again even when nothing matched.
    /// </summary>
    public void ChangeVisibilityChild(GameObject graphiscObject)
    {
        foreach (var item in m_listOfComponents)
        {
            if (item.graphicsObject.Equals(graphiscObject))
            {
                item.showChild = !item.showChild;
                break;
            }
        }
        RenderList();
    }

    public void ChangeIndicator(Text textObject)
    {
        textObject.text = "-";
    }

}
