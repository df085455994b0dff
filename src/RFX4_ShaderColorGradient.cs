using UnityEngine;

/// <summary>
/// Stand-in of the effects pack's shader colour gradient component, which an effect's line
/// renderer may carry. Only the member the game calls: Ping restarts the colour animation, which
/// is rendering only, so nothing is kept here.
/// </summary>
public class RFX4_ShaderColorGradient : MonoBehaviour
{
    public void Ping()
    {
    }
}
