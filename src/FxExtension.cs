using UnityEngine;

[RequireComponent(typeof(FX))]
/** Abstract for FX's extension classes 
*
 * it was created to allow modification on FX particles.
 *
 * It's closely dependend on FX class, that's reason
 * why all extensions have to be on the same object, and
 * FX is required.
*/
public abstract class FxExtension : MonoBehaviour {

	/// <summary>
	/// Selects which FX hook triggers ModifyFx; the other hook is ignored.
	/// </summary>
	public enum ExecutionTime {
		/// This will be executed when FadeOut is called
		OnFadeOutBegan,

		/// This will be executed when FadeOut starts being
		/// called on FX's Update function
		OnFadeOutUpdate,
	}

	public ExecutionTime executionTime;

	protected abstract void ModifyFx(FX fx);

	public void OnFadeOutBegan(FX fx) {
		if (executionTime == ExecutionTime.OnFadeOutBegan)
			ModifyFx(fx);
	}

	public void OnFadeOutUpdate(FX fx) {
		if (executionTime == ExecutionTime.OnFadeOutUpdate)
			ModifyFx(fx);
	}
}
