/*
 * Holds scene references for the pipes puzzle; both arrays are indexed by pipe id.
 */
using UnityEngine;

public class ch4_sewers_puzzle_pipes_helper : MonoBehaviour {

	public Helper[] waterFxsPositions;
	public FxSpawner waterFx;
	public ObjectAnimator[] waterBlockerAnimator;
}
