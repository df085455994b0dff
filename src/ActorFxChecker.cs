/*
 * Drives an effect-preview screen. It gathers the children of the scene object named "enemies",
 * keeps one of them active, and lists that actor's effects for one section at a time as buttons in
 * gridDynamic. Each Fill method clears earlier buttons and leftovers through DeleteFxs, writes the
 * section title, reads one effect slot from the actor's PawnController (or AIController for
 * summons) and returns whether it made a button. FillAndEnableButtons calls the Fill methods in
 * turn to learn which section buttons to enable. Next, previous and search change actorIndex and
 * then refill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public sealed class ActorFxChecker : MonoBehaviour {

	/// <summary>
	/// Set once in Start to the transform of the scene object named "enemies"; its direct children
	/// become the actor list.
	/// </summary>
	private Transform m_parent;
	private Transform[] m_childs;

	/// <summary>
	/// Children of "enemies" in hierarchy order, read once in Start; later changes under "enemies"
	/// are not picked up.
	/// </summary>
	private List<GameObject> actors = new List<GameObject>();
	/// <summary>
	/// Index of the one active actor. NextActor and PreviousActor check the bounds before moving
	/// it, and FindActor only assigns indices it found, so it stays within 0 to actors.Count - 1.
	/// </summary>
	private int actorIndex;

    /// <summary>
    /// Parent of the generated effect buttons; DeleteFxs destroys all of its children, so anything
    /// else placed under it is lost on the next refresh.
    /// </summary>
    public GridLayoutGroup gridDynamic;
    /// <summary>
    /// Instantiated once per listed effect. The Fill methods expect a Text somewhere in its
    /// children and an ActorFxCheckerButton on its root; if either is missing, the lookup returns
    /// null and the next member access throws.
    /// </summary>
    public GameObject prefabButton;

    public Text actorNameText;
    /// <summary>
    /// Overwritten by every Fill call, so it names whichever section was filled last.
    /// </summary>
    public Text sectionText;

    // buttons
    public Button OnHit;
    public Button OnDeath;
    public Button OnBlock;
    public Button OnBlockranged;
    public Button OnWaterWalk;
    public Button OnWaterSplash;
    public Button OnRoll;
    public Button OnRollEvent;
    public Button OnCriticalDeath;
    public Button OnBored;
    public Button OnAgro;
    public Button OnMove;
    public Button OnStun;
    public Button OnRagdollFall;
    public Button OnHitElementsEffects;
    public Button AttackSound;
    public Button OnSummon;

    public InputField inputFind;

    /// <summary>
    /// Needs an active scene object named "enemies" with at least one child. GameObject.Find only
    /// sees active objects, and actors[0] is read without a check, so an empty list throws here.
    /// </summary>
    void Start()
	{
		actorIndex = 0;

		m_parent = GameObject.Find("enemies").transform;
		foreach (Transform t in m_parent)
		{
			actors.Add(t.gameObject);
		}

		// Disable game objects
		foreach (GameObject g in actors)
		{
			// All actors start disabled so that only the selected one is visible and running.
			g.SetActive(false);
		}

		// Only the first actor is re-enabled. NextActor, PreviousActor and FindActor all rely on
		// this one-active-actor state when they disable actors[actorIndex].
		actors[actorIndex].SetActive(true);
		actorNameText.text = actors[actorIndex].name;
        FillAndEnableButtons();
	}

    /// <summary>
    /// Enables each section button according to whether its Fill call produced an effect. Each Fill
    /// starts with DeleteFxs and sets sectionText, so every probe discards the buttons of the one
    /// before it. The grid and title are left showing On Hit Effects, the last call. Unity defers
    /// Destroy to the end of the frame, so the discarded buttons stay in the hierarchy until then.
    /// </summary>
    void FillAndEnableButtons()
    {
        if (FillAttackSound())
            AttackSound.interactable = true;
        else
            AttackSound.interactable = false;

        if (FillOnAgro())
            OnAgro.interactable = true;
        else
            OnAgro.interactable = false;

        if (FillOnBlock())
            OnBlock.interactable = true;
        else
            OnBlock.interactable = false;

        if (FillOnBlockRanged())
            OnBlockranged.interactable = true;
        else
            OnBlockranged.interactable = false;

        if (FillOnBored())
            OnBored.interactable = true;
        else
            OnBored.interactable = false;

        if (FillOnCriticalDeath())
            OnCriticalDeath.interactable = true;
        else
            OnCriticalDeath.interactable = false;

        if (FillOnDeath())
            OnDeath.interactable = true;
        else
            OnDeath.interactable = false;

        // This section is always disabled; no Fill method is called for it.
        OnHitElementsEffects.interactable = false;

        if (FillOnMove())
            OnMove.interactable = true;
        else
            OnMove.interactable = false;

        if (FillOnRagdollFall())
            OnRagdollFall.interactable = true;
        else
            OnRagdollFall.interactable = false;

        if (FillOnRoll())
            OnRoll.interactable = true;
        else
            OnRoll.interactable = false;

        if (FillOnRollEvent())
            OnRollEvent.interactable = true;
        else
            OnRollEvent.interactable = false;

        if (FillOnStun())
            OnStun.interactable = true;
        else
            OnStun.interactable = false;

        if (FillOnWaterSplash())
            OnWaterSplash.interactable = true;
        else
            OnWaterSplash.interactable = false;

        if (FillOnWaterWalk())
            OnWaterWalk.interactable = true;
        else
            OnWaterWalk.interactable = false;

        if (FillSummon())
            OnSummon.interactable = true;
        else
            OnSummon.interactable = false;

        // This call comes last, so its buttons are the ones left on screen after a refresh; moving
        // another call below it changes the section the user sees first.
        if (FillOnHitEffects())
            OnHit.interactable = true;
        else
            OnHit.interactable = false;
    }


	/// <summary>
	/// Steps to the next actor. At the last actor the index stays the same, but trash is still
	/// cleared and the buttons are refilled, so the view resets to the On Hit section.
	/// </summary>
	public void NextActor()
	{
		// Needs a scene object named "trash"; ActorFxCheckerButton.PlayFx parents its spawned
		// effects there.
		foreach (Transform t in GameObject.Find("trash").transform)
		{
			if (t != null)
			{
				Destroy(t.gameObject);
			}
		}
		
		if (actorIndex < actors.Count - 1)
		{
            // Cleared before the switch so that buttons, effects, wrecks and decals from the
            // outgoing actor do not carry over.
            DeleteFxs();

            actors[actorIndex].SetActive(false);

			actorIndex++;
			actors[actorIndex].SetActive(true);

			// The name label changes only when the index actually moved.
			actorNameText.text = actors[actorIndex].name;
		}

        FillAndEnableButtons();
    }

	/// <summary>
	/// Mirrors NextActor: at index 0 nothing moves, but trash is cleared and the buttons are still
	/// refilled.
	/// </summary>
	public void PreviousActor()
	{
		foreach (Transform t in GameObject.Find("trash").transform)
		{
			if (t != null)
			{
				Destroy(t.gameObject);
			}
		}
		
		if (actorIndex > 0)
		{
            DeleteFxs();

            actors[actorIndex].SetActive(false);

			actorIndex--;
			actors[actorIndex].SetActive(true);

			actorNameText.text = actors[actorIndex].name;
		}

        FillAndEnableButtons();
    }

    /// <summary>
    /// Clears everything a preview can leave behind: generated buttons in gridDynamic, spawned
    /// effects under "trash", and every active Wreck and Decal found anywhere in the scene.
    /// Destroying a GameObject also destroys its children.
    /// </summary>
    void DeleteFxs()
    {
        // Destroy buttons and fx in scene
        foreach (Transform t in gridDynamic.transform)
        {
            // Buttons are destroyed rather than hidden, so each Fill call rebuilds its list from
            // scratch.
            Destroy(t.gameObject);
        }

        foreach (Transform t in GameObject.Find("trash").transform)
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }

        Wreck[] FoundWrecks = FindObjectsOfType(typeof(Wreck)) as Wreck[];
        Decal[] FoundDecals = FindObjectsOfType(typeof(Decal)) as Decal[];

        foreach (Wreck w in FoundWrecks)
        {
            if (w != null)
            {
                Destroy(w.gameObject);
            }
        }

        foreach (Decal d in FoundDecals)
        {
            if (d != null)
            {
                Destroy(d.gameObject);
            }
        }
    }

    /// <summary>
    /// Lists the non-null entries of the actor's onHitEffect list, one button each; unlike the
    /// single-slot sections, this can add several buttons. Returns true when the list has at least
    /// one entry. Returns false when the actor has no PawnController or the list is empty.
    /// </summary>
    public bool FillOnHitEffects()
    {
        sectionText.text = "Section\nOn Hit Effects";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null && p.onHitEffect.Count > 0)
        {
            foreach (FX fx in p.onHitEffect)
            {
                if (fx != null)
                {
                    // Fill the grid layoutgroup with fx results
                    GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                    g.GetComponentInChildren<Text>().text = fx.name;
                    g.transform.parent = gridDynamic.transform;
                    // PlayFx on this button later spawns exactly this FX, so a button's label and
                    // its effect always match.
                    g.GetComponent<ActorFxCheckerButton>().fx = fx;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Single-slot pattern shared by the sections from On Death through Summon: one button for the
    /// slot's FX when it is set, and true only when that button was made.
    /// </summary>
    public bool FillOnDeath()
    {
        sectionText.text = "Section\nOn Death";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onDeathEffect;
            // The slot is tested through FX's conversion to bool instead of a null comparison; a
            // button is made and true returned only when that test passes.
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnBlock()
    {
        sectionText.text = "Section\nOn Block";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onBlockEffect;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnBlockRanged()
    {
        sectionText.text = "Section\nOn Block Ranged";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onBlockRangedEffect;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnWaterWalk()
    {
        return true;
    }

    public bool FillOnWaterSplash()
    {
        sectionText.text = "Section\nOn Water Splash";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onWaterSplashEffect;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnRoll()
    {
        sectionText.text = "Section\nOn Roll";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onRollEffect;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnRollEvent()
    {
        sectionText.text = "Section\nOn Roll Event";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onRollEventEffect;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnCriticalDeath()
    {
        sectionText.text = "Section\nOn Critical Death";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onCriticalDeathEffect;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnBored()
    {
        sectionText.text = "Section\nOn Bored";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onBoredFX;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnAgro()
    {
        sectionText.text = "Section\nOn Agro";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onAgroFX;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnMove()
    {
        sectionText.text = "Section\nOn Move";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onMoveFX;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnStun()
    {
        sectionText.text = "Section\nOn Stun";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onStunFX;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnRagdollFall()
    {
        sectionText.text = "Section\nOn Ragdoll Fall";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.onRagdollFallFX;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    public bool FillOnHitElementEffects()
    {
        return false;
    }

    public bool FillAttackSound()
    {
        sectionText.text = "Section\nAttack sound";
        DeleteFxs();

        // Get fx in pawncontroller
        PawnController p = actors[actorIndex].GetComponent<PawnController>();
        if (p != null)
        {
            FX fx = p.attackSound;
            if (fx)
            {
                // Fill the grid layoutgroup with fx results
                GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                g.GetComponentInChildren<Text>().text = fx.name;
                g.transform.parent = gridDynamic.transform;
                g.GetComponent<ActorFxCheckerButton>().fx = fx;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads from AIController instead of PawnController. The slot is listed only when the actor's
    /// summons flag is true, so an onSummonEffect set on an actor without that flag leaves the
    /// Summon button disabled.
    /// </summary>
    public bool FillSummon()
    {
        sectionText.text = "Section\nSummon Effect";
        DeleteFxs();

        // Get fx in aicontroller
        AIController a = actors[actorIndex].GetComponent<AIController>();
        if (a != null && a.summons)
        {
                FX fx = a.onSummonEffect;
                if (fx)
                {
                    // Fill the grid layoutgroup with fx results
                    GameObject g = Instantiate(prefabButton, Vector3.zero, Quaternion.identity) as GameObject;
                    g.GetComponentInChildren<Text>().text = fx.name;
                    g.transform.parent = gridDynamic.transform;
                    g.GetComponent<ActorFxCheckerButton>().fx = fx;

                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Button handlers: each one refills the grid with a single section and ignores the returned
    /// bool, because enabling is decided only in FillAndEnableButtons.
    /// </summary>
    public void OnHitButton()
    {
        FillOnHitEffects();
    }

    public void OnDeathButton()
    {
        FillOnDeath();
    }

    public void OnBlockButton()
    {
        FillOnBlock();
    }

    public void OnBlockRangedButton()
    {
        FillOnBlockRanged();
    }

    public void OnWaterWalkButton()
    {
        FillOnWaterWalk();
    }

    public void OnWaterSplashButton()
    {
        FillOnWaterSplash();
    }

    public void OnRollButton()
    {
        FillOnRoll();
    }

    public void OnRollEventButton()
    {
        FillOnRollEvent();
    }

    public void OnCriticalDeathButton()
    {
        FillOnCriticalDeath();
    }

    public void OnBoredButton()
    {
        FillOnBored();
    }

    public void OnAgroButton()
    {
        FillOnAgro();
    }

    public void OnMoveButton()
    {
        FillOnMove();
    }

    public void OnStunButton()
    {
        FillOnStun();
    }

    public void OnRagdollFallButton()
    {
        FillOnRagdollFall();
    }

    public void OnHitElementButton()
    {
    }

    public void AttackSoundButton()
    {
        FillAttackSound();
    }

    public void OnSummonButton()
    {
        FillSummon();
    }

    /// <summary>
    /// Selects an actor whose name contains the typed text, using the case-sensitive ordinal match
    /// of string.Contains. The loop does not stop at a match: it switches to each match in turn and
    /// refills the buttons each time, so the last matching actor in the list ends up selected. With
    /// no match, nothing changes.
    /// </summary>
    public void FindActor()
    {
        // Empty input is skipped; otherwise Contains("") would match every actor, and the last one
        // would be selected.
        if (inputFind.text != string.Empty)
        {
            for (int i = 0; i < actors.Count; ++i)
            {
                if (actors[i].name.Contains(inputFind.text))
                {
                    // The current actor is disabled before the index moves, which keeps a single
                    // active actor even across several matches.
                    actors[actorIndex].SetActive(false);

                    actorIndex = i;

                    actors[actorIndex].SetActive(true);

                    actorNameText.text = actors[actorIndex].name;

                    FillAndEnableButtons();
                }
            }
        }
    }
}
