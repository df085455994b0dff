using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the dream avatar sprite set in the inspector; it has no behaviour of its own.
/// </summary>
public class CarissaProlog : MonoBehaviour
{
	public Sprite dreamAvatar;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
