/*
 * Waits one frame after Start, then loads the splash_screen scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiSplashTrampoline: MonoBehaviour
{
	private IEnumerator Start()
	{
		yield return null;
		SceneManager.LoadScene("splash_screen");
	}
}
