/*
 * Drives a flag's Animator between raised and lowered poses with three triggers, and remembers the
 * last raise or lower request so OnEnable can replay it. When activeFromStart is set, it shows the
 * flag lowered at once and passes its ObjectController to makeInteractable with false. It then
 * waits for the save to load before finding the player and refreshing the logo.
 */
using System.Collections;
using UnityEngine;

public class PlayerFlag : MonoBehaviour
{
	private enum FlagState
	{
		None,
		Up,
		Down
	}

	public PlayerController player;

	public SkinnedMeshRenderer activeFlag;

	public Animator flagAnimator;

	public bool activeFromStart;

	/// <summary>
	/// Only DropDown and RollUp set this, so an instant drop on its own replays nothing when the
	/// flag is re-enabled.
	/// </summary>
	private FlagState m_flagState;

	private void Start()
	{
		if (activeFromStart)
		{
			DropDownInstantly();
			ObjectController component = GetComponent<ObjectController>();
			if (component)
			{
				Script.obj.makeInteractable(component, false);
			}
		}
		StartCoroutine(RefreshDelayed());
	}

	private void OnEnable()
	{
		switch (m_flagState)
		{
		case FlagState.Up:
			flagAnimator.SetTrigger("go_up");
			break;
		case FlagState.Down:
			flagAnimator.SetTrigger("go_spawn_anim");
			break;
		}
	}

	public void RefreshFlag()
	{
		SetPlayerLogo();
	}

	public void DropDown()
	{
		// The other triggers are cleared first, so a pending one cannot fire afterwards and
		// override this pose.
		flagAnimator.ResetTrigger("go_up");
		flagAnimator.ResetTrigger("go_loop_anim");
		flagAnimator.SetTrigger("go_spawn_anim");
		m_flagState = FlagState.Down;
	}

	public void RollUp()
	{
		flagAnimator.ResetTrigger("go_spawn_anim");
		flagAnimator.ResetTrigger("go_loop_anim");
		flagAnimator.SetTrigger("go_up");
		m_flagState = FlagState.Up;
	}

	public void DropDownInstantly()
	{
		flagAnimator.ResetTrigger("go_up");
		flagAnimator.ResetTrigger("go_spawn_anim");
		flagAnimator.SetTrigger("go_loop_anim");
	}

	private void SetPlayerLogo()
	{
		if (player == null)
		{
			return;
		}
		Texture2D texture2D = null;
		if (!(activeFlag == null))
		{
			if (activeFlag.material == null)
			{
				return;
			}
			if (!activeFlag.material.HasProperty("_LogoTex"))
			{
				return;
			}
			activeFlag.material.SetTexture("_LogoTex", texture2D);
		}
	}

	private IEnumerator RefreshDelayed()
	{
		// This waits frame by frame until the save is loaded, so Game.player is read only after
		// loading.
		yield return new WaitWhile(() => !Game.saveIsLoad);
		if (Game.Instance && player == null)
		{
			player = Game.player;
		}
		if (player != null)
		{
			RefreshFlag();
		}
	}
}
