/*
 * Area data whose Awake caches every RPGEffect component on its own GameObject.
 */
using UnityEngine;

public class ExposureArea : MonoBehaviour
{
	public float exposureIndex;

	public VisualEffectType exposureType;

	public VisualEffectType visualType;

	[HideInInspector]
	public RPGEffect[] rpgEffects;

	private void Awake()
	{
		rpgEffects = GetComponents<RPGEffect>();
	}
}
