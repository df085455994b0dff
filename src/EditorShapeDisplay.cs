/*
 * An empty component with no behaviour; it only marks a GameObject.
 */
using UnityEngine;

public class EditorShapeDisplay : MonoBehaviour 
{

}
