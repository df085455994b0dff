using System;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Post-processing profile model of the scene fog: its colour, mode, density and linear range.
/// PostFX blends it between profiles and copies it into RenderSettings.
/// </summary>
[Serializable]
public class CustomFogModel : PostProcessingModel
{
	public enum FogMode
	{
		Linear,
		Exponential,
		ExponentialSquared,
	}

	[Serializable]
	public struct Settings
	{
		public Color color;
		public FogMode mode;
		public float density;
		public float start;
		public float end;
	}

	[SerializeField]
	private Settings m_Settings;

	public Settings settings
	{
		get { return m_Settings; }
		set { m_Settings = value; }
	}
}
