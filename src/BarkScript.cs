/*
 * Abstract set of dialogue hooks that a subclass implements for combat, exposure, idle and gift
 * events. The static IdleThreshold is one value shared by every bark script.
 */
using UnityEngine;

public abstract class BarkScript : MonoBehaviour {
	/// <summary>
	/// Being static, a change here affects all BarkScript instances at once.
	/// </summary>
	public static float		IdleThreshold = 60f;

	public abstract void OnFirstAggro(AIController aiController);
	public abstract void OnUsingPower();
	public abstract void OnLowDamage();
	public abstract void OnHighDamage();
	public abstract void OnLowHealth();
	public abstract void OnDeath();
	public abstract void OnHealingUsed();
	public abstract void OnTalismanUsed();
	public abstract void OnHitlessBattle();
	public abstract void OnHeallessBattle();

	public abstract void OnExposure10();
	public abstract void OnExposure50(VisualEffectType type);
	public abstract void OnExposure90(VisualEffectType type);
	public abstract void OnExposureAreaEnter(VisualEffectType type);
	public abstract void OnIdle();
	public abstract void OnGiftLearned(GuiGift.characterSlot slot);
}
