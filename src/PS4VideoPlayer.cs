using UnityEngine;

/// <summary>
/// The PS4 counterpart of XboxOneVideoPlayer; has no members.
/// </summary>
public class PS4VideoPlayer : MonoBehaviour {
}
