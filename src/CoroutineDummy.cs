using UnityEngine;

/// <summary>
/// Dummy object used for static classes to run coroutines.
/// </summary>
public class CoroutineDummy : MonoBehaviour 
{

}
