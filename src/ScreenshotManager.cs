/*
 * Saves a screenshot named after the current frame count whenever F6 is pressed.
 */
using UnityEngine;

public class ScreenshotManager : MonoBehaviour
{
	public void Update()
    {
        if (Input.GetKeyDown(KeyCode.F6))
        {
            Application.CaptureScreenshot("Screenshot " + Time.frameCount + ".png");
        }
	}
}
