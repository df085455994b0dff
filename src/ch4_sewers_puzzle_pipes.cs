/*
 * Runs an eight-pipe toggle puzzle. Each gear lever flips three pipes listed in pipesMapping, and
 * the puzzle is solved when all eight pipes are at 1. pipeStates and fxs are static, so every gear
 * instance shares one board while each keeps its own lock. A pull toggles blockers, refreshes
 * water effects, checks the solution and, on success, locks all gears and plays the cutscene that
 * makes sewers_gear_main_lever interactable. Serialize and Deserialize store the board as an
 * eight-digit string.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class ch4_sewers_puzzle_pipes : ObjectScript
{
	/// <summary>
	/// Row = gearID, columns = the three pipe ids it flips; for example, gear 0 flips pipes 3, 0
	/// and 1.
	/// </summary>
	private static int[,] pipesMapping = new int[,] {
		{3,0,1},
		{0,1,2},
		{1,2,4},
		{5,3,0},
		{7,4,2},
		{3,5,6},
		{5,6,7},
		{6,7,4}
	};

	
	/// <summary>
	/// Static, so it is shared by every gear; starts all 0.
	/// </summary>
	protected static int[] pipeStates = new int[PIPES_COUNT];
	private static FX[] fxs = new FX[PIPES_COUNT];
	[Tooltip("0 t0 7, see names in level")]
	public int gearID = -1;
	public ch4_sewers_puzzle_pipes_helper puzzleHelper;

	public ObjectAnimator animLever;
	public ObjectAnimator animWheel1;
	public ObjectAnimator animWheel2;

	private const int PIPES_COUNT = 8;

	/// <summary>
	/// Per instance: it blocks repeat pulls on this gear only.
	/// </summary>
	private bool locked = false;

	public override void Start ()
	{
		base.Start ();

		// Rebuilds the water effects from the shared states, including any that were loaded.
		UpdatePipeStates ();
	}

	public override void OnHit (float damage)
	{
	}

	public override void OnDeath ()
	{
	}

	public override void OnInteract ()
	{
		if (!locked) {
			locked = true;
			Game.DoCoroutine (pullLever (0.0f));
		}
	}

	IEnumerator pullLever (float delay) {
		yield return new WaitForSeconds (delay);

		animLever.PlayAnimation ("pull", true);
		Script.fx.spawnFXOnActor ("sfx_sew_lever_open", gameObject.name, false);
		yield return new WaitForSeconds (0.5f);

		animWheel1.PlayAnimation ("run", true);
		animWheel2.PlayAnimation ("run", true);
		Script.fx.spawnFXOnActor ("sfx_sew_lever_wheels", gameObject.name, false);

		for (int index = 0; index < 3; index++) {
			int pipeID = pipesMapping[gearID, index];
			// 1 - x toggles between 0 and 1. For example, gear 4 flips pipes 7, 4 and 2, and if
			// all three were 0 they become 1.
			pipeStates[pipeID] = 1 - pipeStates[pipeID];
			string action = pipeStates[pipeID] == 1 ? "open" : "close";
			// waterBlockerAnimator is indexed by pipe id, so it needs at least eight entries.
			puzzleHelper.waterBlockerAnimator[pipeID].PlayAnimation (action, true);
			Script.fx.spawnFX ("sfx_sew_lever_water_blocker", puzzleHelper.waterBlockerAnimator[pipeID].gameObject.name, false);
		}
		yield return new WaitForSeconds (0.5f);

		UpdatePipeStates ();
		ResolveSolution ();

		animLever.PlayAnimation ("back", true);
		yield return new WaitForSeconds (1);
		locked = false;

	}

	void UpdatePipeStates ()
	{

		// An open pipe spawns its water effect the first time and re-triggers the stored FX
		// afterwards. A closed pipe fades out any existing FX.
		for (int i = 0; i < PIPES_COUNT && i < pipeStates.Length; i++) {
			if (pipeStates [i] == 1) {
				if (fxs[i] == null)
				fxs [i] = Script.fx.spawnFX(puzzleHelper.waterFx, puzzleHelper.waterFxsPositions[i], false);
				else {
					fxs[i].OnSpawn();
				}
			} else {
				if (fxs[i] != null)
				fxs [i].FadeOut (FX.ComponentMask.All, 3);
			}
		}
	}


	void ResolveSolution ()
	{
		bool solved = true;
		// Every pipe must be at 1; a single 0 leaves the puzzle unsolved.
		for (int index = 0; index < PIPES_COUNT; index++) {
			if (pipeStates[index] == 0) {
				solved = false;
			}
		}

		if (solved) {
			// Turns off interaction on gears sewers_pipes_puzzle_gear_0 to _7 by name. The
			// per-instance lock resets later, but interaction stays off.
			LockInteractionLevers();
			Game.DoCoroutine (mainLeverUp (0f));
		}
	}

	void LockInteractionLevers ()
	{
		for (int i = 0; i < PIPES_COUNT; i++) {
			Script.obj.makeInteractable(string.Format("sewers_pipes_puzzle_gear_{0}", i), false);
		}
	}

	IEnumerator mainLeverUp (float delay) {
		yield return new WaitForSeconds (delay);

		Game.player.StopMovement (false);
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();

		yield return new WaitForSeconds (0.5f);
		Script.camera.cameraTransition ("sewers_puzzle_main_mechanism", 1f, 3f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.fx.spawnFX ("sfx_sew_pipes_main_lever_up_camera", "sfx_sew_pipes_main_lever_up_camera", false);
		yield return new WaitForSeconds (1.5f);
		Script.playHelperAnimation ("sewers_puzzle_main_mechanism", "up");
		Script.fx.spawnFX ("fx_sew_pipes_main_lever_up", "sewers_puzzle_main_mechanism", false);
		yield return new WaitForSeconds (3.5f);
		// This is where the main lever script becomes usable.
		Script.obj.makeInteractable ("sewers_gear_main_lever", true);

		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
	}

	public override bool Deserialize (ref SaveList data) {
		if (!base.Deserialize(ref data))
			return false;
		
		SerializationStorage sectionData;
		if ((sectionData = Serialization.Deserialize<SerializationStorage>(ref data)) != null) {
			string pipeStatesString = sectionData.get<string> ("pipeStates");
			for (int i = 0; i < PIPES_COUNT; i++) {
				// Subtracting '0' turns each character into its digit, so "11000000" gives pipes 0
				// and 1 open. The string needs at least eight characters. The static array is
				// overwritten by whichever instance loads.
				pipeStates[i] = pipeStatesString [i] - '0';
			}
			return true;
		}
		return false;
	}

	public override bool Serialize (ref SaveList data) {
		if (!base.Serialize(ref data))
			return false;

		SerializationStorage sectionData = new SerializationStorage();
		StringBuilder builder = new StringBuilder ();
		for (int i = 0; i < PIPES_COUNT; i++) {
			// Appending an int writes "0" or "1" per pipe, so states 1,0,0,0,0,0,0,1 become
			// "10000001".
			builder.Append (pipeStates [i]);
		}
		sectionData.set ("pipeStates", builder.ToString ());
		return Serialization.Serialize (sectionData, ref data);
	}

}
