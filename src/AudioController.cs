using UnityEngine;

/// <summary>
/// Attach this component to a game object with AudioSource component
/// and assign the AudioType
/// </summary>  
[AddComponentMenu("Northwind Works/Effects/Audio Controller")]
public class AudioController : MonoBehaviour
{
    public AudioManager.AudioType type;
}
