/*
 * Switches a crack between two animation behaviours, leaving only one of them enabled.
 */
using UnityEngine;

public class ch2_oa_crack_controller : MonoBehaviour
{
	public MonoBehaviour enableFloatCurveAnim;

	public MonoBehaviour disableFloatCurveAnim;

	public void EnableCrack(bool enable)
	{
		if (enable)
		{
			if (!enableFloatCurveAnim.gameObject.activeSelf)
			{
				enableFloatCurveAnim.gameObject.SetActive(true);
			}
			// Disabling and then enabling forces OnDisable and OnEnable to run again, restarting
			// the animation even if it was already enabled. The GameObject is activated first
			// because an inactive one receives neither.
			enableFloatCurveAnim.enabled = false;
			enableFloatCurveAnim.enabled = true;
			disableFloatCurveAnim.enabled = false;
		}
		else
		{
			enableFloatCurveAnim.enabled = false;
			if (!disableFloatCurveAnim.gameObject.activeSelf)
			{
				disableFloatCurveAnim.gameObject.SetActive(true);
			}
			disableFloatCurveAnim.enabled = false;
			disableFloatCurveAnim.enabled = true;
		}
	}
}
