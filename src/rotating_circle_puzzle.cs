/*
 * Handles a puzzle of overlapping rune rings that the player turns one at a time. When a ring
 * turns, it first takes over the runes from neighbouring rings that sit in the slots it shares
 * with them. It copies each rune into its own list, clears the rune in the neighbour's entry and
 * reparents the rune object to its own runesParent. It then moves every slot a quarter turn, plays
 * the matching animation clip and tracks its orientation in m_rotateState. While a turn runs,
 * interaction is switched off on every ring in all. CheckPuzzleCompleted is a virtual hook that
 * derived classes can override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class rotating_circle_puzzle : ObjectScript
{
	/// <summary>
	/// Decides which neighbour slots overlap this ring. RotateRing only handles UP, LEFT and RIGHT,
	/// so a DOWN ring takes no runes, and neighbours placed DOWN are skipped.
	/// </summary>
	public MainCirclePosition position;

	public float rotationTime = 1f;
	public ObjectAnimator animator;

	public Transform runesParent;

	/// <summary>
	/// After a rune is handed to another ring, its entry stays in this list with rune set to
	/// string.Empty, which the hand-off checks skip.
	/// </summary>
	public List<CirclePuzzleField> circleRunes = new List<CirclePuzzleField>();
	/// <summary>
	/// The neighbour rings this ring takes runes from; all lists every ring that is locked during a
	/// turn.
	/// </summary>
	public rotating_circle_puzzle[] others;
	public rotating_circle_puzzle[] all;

	/// <summary>
	/// Orientation counter in the range 1 to 4, used to name the animation clip. It is not
	/// serialized, so it starts at 1 on every load.
	/// </summary>
	[System.NonSerialized] private int m_rotateState = 1;
	public FX rotatingFx;

	protected bool m_completed = false;

	public ObjectController ObjectCntrl{get{return m_object;}}
	public bool Completed{get{return m_completed;}set{m_completed = value;}}

    public enum MainCirclePosition{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	// A rune's slot on its ring (CirclePuzzleField.currentPosition): 0 top, 1 bottom, 2 left,
	// 3 right, as RotateRing hands runes between the rings.
	public enum RunePosition{
		FORWARD,
		DOWN,
		LEFT,
		RIGHT
	}

	public override void Awake()
	{
		base.Awake();

		// For example, with the default rotationTime of 1 the interact cooldown is 1.1 s.
		m_object.interactCooldown = rotationTime + 0.1f;
	}

    public override void OnDeath() {}
    public override void OnHit(float damage) {}
	
    public override void OnInteract()
    {
       // Player interaction always turns the ring in the reversed direction.
       RotateRing(true);
    }

	public virtual void RotateRing(bool reversed = false)
	{
		// Interaction is switched off on every ring in the puzzle, including this one, so that no
		// second rotation can begin while one is still running.
		StartCoroutine(InteractionCooldownOnAll());
		switch(position)
		{
			case MainCirclePosition.UP:
				// UP ring: the left neighbour's top (0) becomes this ring's left (2) and its right
				// (3) becomes this ring's bottom (1); the right neighbour's top (0) becomes right
				// (3) and its left (2) becomes bottom (1).
				for(int i=0;i<others.Length;i++)
				{
					switch(others[i].position)
					{
						case MainCirclePosition.LEFT:
							for(int j=0;j<others[i].circleRunes.Count;j++)
							{
								if(others[i].circleRunes[j].currentPosition == 0 && others[i].circleRunes[j].rune != string.Empty)
								{
									// With worldPositionStays true, the rune keeps its place on
									// screen but now moves with this ring's runesParent during the
									// animation.
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									// A new entry is built so the neighbour's entry can stay in
									// its list with only its rune cleared.
									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 2;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									// This replaces every entry already at the target slot, not
									// just the first. If there is none, the entry is appended, so
									// the list can grow.
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
								if(others[i].circleRunes[j].currentPosition == 3 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 1;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
							}
						break;
						
						case MainCirclePosition.RIGHT:
							for(int j=0;j<others[i].circleRunes.Count;j++)
							{
								if(others[i].circleRunes[j].currentPosition == 0 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 3;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
								if(others[i].circleRunes[j].currentPosition == 2 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 1;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
							}
						break;
					}
				}
			break;

			case MainCirclePosition.LEFT:
				for(int i=0;i<others.Length;i++)
				{
					switch(others[i].position)
					{
						// LEFT ring: the UP neighbour's bottom (1) becomes right (3) and its left
						// (2) becomes top (0); only the RIGHT neighbour's left slot (2) comes
						// over, as right (3).
						case MainCirclePosition.UP:
							for(int j=0;j<others[i].circleRunes.Count;j++)
							{
								if(others[i].circleRunes[j].currentPosition == 1 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 3;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
										}
									if(!found)
										circleRunes.Add(target);
								}
								if(others[i].circleRunes[j].currentPosition == 2 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 0;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
							}
						break;

						case MainCirclePosition.RIGHT:
							for(int j=0;j<others[i].circleRunes.Count;j++)
							{
								if(others[i].circleRunes[j].currentPosition == 2 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 3;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
							}
						break;
					}
				}
			break;

			case MainCirclePosition.RIGHT:
				for(int i=0;i<others.Length;i++)
				{
					switch(others[i].position)
					{
						// RIGHT ring: the UP neighbour's right (3) becomes top (0) and its bottom
						// (1) becomes left (2); only the LEFT neighbour's right slot (3) comes
						// over, as left (2).
						case MainCirclePosition.UP:
							for(int j=0;j<others[i].circleRunes.Count;j++)
							{
								if(others[i].circleRunes[j].currentPosition == 3 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 0;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
								if(others[i].circleRunes[j].currentPosition == 1 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 2;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
							}
						break;

						case MainCirclePosition.LEFT:
							for(int j=0;j<others[i].circleRunes.Count;j++)
							{
								if(others[i].circleRunes[j].currentPosition == 3 && others[i].circleRunes[j].rune != string.Empty)
								{
									Script.getHelper(others[i].circleRunes[j].rune).transform.SetParent(runesParent, true);

									CirclePuzzleField target = new CirclePuzzleField();
									target.rune = others[i].circleRunes[j].rune;
									target.currentPosition = 2;
									target.special = others[i].circleRunes[j].special;

									others[i].circleRunes[j].rune = string.Empty;
									bool found = false;
									for(int k = 0; k<circleRunes.Count;k++)
									{
										if(circleRunes[k].currentPosition == target.currentPosition)
										{
											circleRunes[k] = target;
											found = true;
										}
									}
									if(!found)
										circleRunes.Add(target);
								}
							}
						break;
					}
				}
			break;
		}

		// Forward turns move slots 0→3→1→2→0 (top, right, bottom, left); reversed turns go
		// 0→2→1→3→0. For example, a rune taken into slot 2 ends at slot 1 after a reversed turn.
		// Emptied entries move too, and values outside 0 to 3 stay as they are.
		for(int i = 0; i<circleRunes.Count;i++)
		{
			switch(circleRunes[i].currentPosition)
			{
				case 0:
					circleRunes[i].currentPosition = reversed ? 2 : 3;
				break;

				case 1:
					circleRunes[i].currentPosition = reversed ? 3 : 2;
				break;

				case 2:
					circleRunes[i].currentPosition = reversed ? 1 : 0;
				break;

				case 3:
					circleRunes[i].currentPosition = reversed ? 0 : 1;
				break;
			}
		}

		// The clip name is the state number, with "r" added when reversed; for example, state 3
		// plays "3r" when reversed and "3" otherwise.
		animator.PlayAnimation(m_rotateState.ToString() + (reversed ? "r" : string.Empty), true);

		if(rotatingFx)
			FX.Spawn(rotatingFx, gameObject.transform, false, true);

		// Reversed turns count 1→2→3→4→1 and forward turns count down, so four reversed turns
		// bring the state back to 1.
		if(reversed)
		{
			m_rotateState++;
			if(m_rotateState>4)
				m_rotateState = 1;
		}
		else
		{
			m_rotateState--;
			if(m_rotateState<1)
				m_rotateState = 4;
		}

		// Started after the slot data and animation are updated, so an override sees the ring's
		// new layout.
		StartCoroutine(CheckPuzzleCompleted());
	}

	/// <summary>
	/// The lock lasts a fixed 1.2 s, whatever rotationTime is. Rings are unlocked again only if
	/// this ring's m_completed is still false, so a completion set in the meantime, for example
	/// through Completed, leaves every ring locked.
	/// </summary>
	protected virtual IEnumerator InteractionCooldownOnAll()
	{
		for(int i=0;i<all.Length;i++)
			Script.obj.makeInteractable(all[i].ObjectCntrl, false);

		yield return new WaitForSeconds(1.2f);

		if(!m_completed)
		{
			for(int i=0;i<all.Length;i++)
				Script.obj.makeInteractable(all[i].ObjectCntrl, true);
		}
	}

	/// <summary>
	/// The base version only waits one frame and decides nothing.
	/// </summary>
	protected virtual IEnumerator CheckPuzzleCompleted()
	{
		yield return null;
	}
}

/// <summary>
/// Serializable so rune lists can be set up in the inspector. special is copied along with the rune
/// on each hand-off but is not read in this class.
/// </summary>
[System.Serializable]
public sealed class CirclePuzzleField
{
    public string rune;
    public int currentPosition;
    public bool special;
}
