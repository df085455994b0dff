/*
 * Serializable pairing of an FX with a body marker plus two stay flags.
 */
using UnityEngine;

[System.Serializable]
public class SlotFx
{
	public FX fx;
	public Actor.BodyMarker marker = Actor.BodyMarker.BodyCenter;
	public bool stay = true;
	public bool stayOnSheated = true;

	public SlotFx() {}
	public SlotFx(Actor.BodyMarker bodyMarker, FX fx) {
		marker = bodyMarker;
		this.fx = fx;
	}
}
