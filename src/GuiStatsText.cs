/*
 * Shows a debug line with the average frame rate over each updateInterval and live counts of
 * enemies, objects, effects, decals, ragdolls, wrecks and lights. Update adds up a per-frame rate
 * and a frame count until the interval runs out, then Refresh writes the text and the counters
 * reset. The static statsEnabled flag turns the text on or off for every instance each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class GuiStatsText : MonoBehaviour
{
	public static bool statsEnabled = false;

	public float updateInterval = 0.5F;

	[Tooltip("When checked, text will be only enabled on PS4/XONE")]
	public bool consolesOnly = true;

	// Framerate Info
	private Text m_text;
	private float m_accum   = 0; // FPS accumulated over the interval
	private int   m_frames  = 0; // Frames drawn over the interval
	private float   m_timeleft = 0; // Left time for current interval

	private float m_fpsAccum = 0;
	private int m_refreshCount = 0;

	void Start()
	{
		m_text = GetComponent<Text> ();
		m_timeleft = updateInterval;
		// With consolesOnly set, the object is destroyed on every platform other than PS4/XONE.
		if (consolesOnly && Application.platform != RuntimePlatform.PS4 && Application.platform != RuntimePlatform.XboxOne)
		{
			Destroy(gameObject);
		}
		if (!statsEnabled)
		{
			m_text.enabled = false;
		}
	}

	void Update()
	{
		if (statsEnabled)
		{
			if (!m_text.enabled)
			{
				m_text.enabled = true;
			}
			m_timeleft -= Time.deltaTime;
			// Each frame adds Game.timeScale / deltaTime; at 60 fps with timeScale 1, a 0.5 s
			// interval collects about 30 frames summing to 1800, which averages to 60.
			m_accum    += (Game.timeScale) / Time.deltaTime;
			++m_frames;
			// Interval ended - update GUI text and start new interval
			if (m_timeleft <= 0.0)
			{
				Refresh ();
				m_timeleft = updateInterval;
				m_accum    = 0;
				m_frames   = 0;
			}
		}
		else
		{
			if (m_text.enabled)
			{
				m_text.enabled = false;
			}
		}
	}

	private void Refresh ()
	{
		// m_frames is at least 1 here because Refresh runs only after the increment.
		float fpsAvg = m_accum / m_frames;

		m_fpsAccum += fpsAvg;
		m_refreshCount ++;

		string t0 = string.Format ("FPS: {0:F2} (MIN: {1:F2}, MAX: {2:F2}, AVG: {3:F2}), ENEMY: {4}({8}), OBJECT: {5}({9}), FX: {6}, DECAL: {10}({7}), RAGDOLL: {11}, WRECKS: {12}, LIGHTS: {13}",
			fpsAvg, Game.Instance.fpsMin, Game.Instance.fpsMax, Game.Instance.fpsAvg, 
			Game.Instance.enemies.Count, Game.Instance.objects.Count, Game.Instance.activeFXCount, DeferredDecalSystem.instance.decalCount, Game.Instance.enemiesUnactive.Count, Game.Instance.objectsUnactive.Count,DeferredDecalSystem.instance.activeDecals, RagDoll.activeCount, Wreck.ActiveCount, Game.StaticObjectCuller.GetActiveLightCount ());
		m_text.text = t0;
	}
}
