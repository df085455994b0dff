/*
 * Drives a cenotaph shrine across the real and dream worlds. Start activates it when alwaysActive
 * is set or its helper is 2, subscribes to world changes and applies the current world's
 * materials. In the dream world, Update activates it when the player comes within
 * activationDistance. Activation spawns one persistent FX, which fades in the real world and
 * respawns in the dream world. A first activation also checks every cenotaph for the shared
 * network event. Renderer material copies are tracked and destroyed on every switch and on
 * destroy.
 */
using System;
using brireto;
using UnityEngine;

public class cenotaph : MonoBehaviour, ISwitchable
{
	public string cenotaphHelper = string.Empty;
	/// <summary>
	/// In world units, measured from this object's position to the player's, checked every dream
	/// world frame.
	/// </summary>
	public float activationDistance = 5f;
	public FX cenotaphFx;
	public FX cenotaphActivatedFx;
	public Transform fxHolder;
	public bool alwaysActive;
	public Material realMat;
	public Material dreamInactiveMat;
	public Material dreamActiveMat;
	public cenotaph.MaterialCenoEntry[] meshes;
	public Transform minimapMarker;
	private FX m_cenoFx;
	private float m_distance;
	private Transform m_cachedTransform;

	private void Awake()
	{
		// Cached because Update reads the position every frame.
		this.m_cachedTransform = base.transform;
		if (this.minimapMarker != null)
		{
			// Detached at Awake, so later moves of this object no longer carry the marker.
			this.minimapMarker.SetParent(null);
		}
	}

	private void Start()
	{
		if (this.alwaysActive || Script.quest.getQuestHelperState(this.cenotaphHelper) == 2)
		{
			this.ActivateCenotaph(false);
		}
		if (Game.Instance != null)
		{
			Game.Instance.worldChangeStarted += this.OnWorldChangeStarted;
		}
		this.RegisterSwitchable();
		if (Game.isDreamworld)
		{
			this.SwitchToDreamworld();
		}
		else
		{
			this.SwitchToRealworld();
		}
	}

	private void Update()
	{
		if (!Game.isDreamworld)
		{
			return;
		}
		this.m_distance = Vector3.Distance(this.m_cachedTransform.position, Game.player.transform.position);
		// The state check makes this fire once. With activationDistance 5 and the player 4.8 away,
		// it activates, and after the helper is 2 later frames skip it.
		if (this.m_distance <= this.activationDistance && Script.quest.getQuestHelperState(this.cenotaphHelper) != 2)
		{
			Script.quest.setQuestHelperState(this.cenotaphHelper, 2);
			base.GetComponent<cenotaph>().ActivateCenotaph(true);
		}
	}

	private void OnDestroy()
	{
		this.RemoveSwitchable();
		this.DestroyMaterialInstances();
		if (Game.Instance != null)
		{
			Game.Instance.worldChangeStarted -= this.OnWorldChangeStarted;
		}
	}

	private void OnWorldChangeStarted(WorldType world)
	{
		// Nothing to show until the persistent FX has been spawned by activation.
		if (this.m_cenoFx == null)
		{
			return;
		}
		switch (world)
		{
		case WorldType.REALWORLD:
			// Fades every component of the FX over 3 seconds instead of removing it, so it can
			// reappear later.
			this.m_cenoFx.FadeOut(FX.ComponentMask.All, 3f);
			break;
		case WorldType.DREAMWORLD:
			this.m_cenoFx.OnSpawn();
			break;
		}
	}

	public void ActivateCenotaph(bool firstActivation = true)
	{
		// Start passes false, so reloading an already active cenotaph does not re-check or replay
		// the activation FX.
		if (firstActivation)
		{
			this._CheckAllCenotaphsForAchievement();
		}
		if (firstActivation && this.cenotaphActivatedFx != null)
		{
			FX.Spawn(this.cenotaphActivatedFx, this.fxHolder, this.cenotaphActivatedFx.name, false, true);
		}
		// The null check on m_cenoFx keeps one persistent FX per cenotaph even if activation is
		// called again.
		if (this.cenotaphFx != null && this.m_cenoFx == null)
		{
			this.m_cenoFx = FX.Spawn(this.cenotaphFx, this.fxHolder, this.cenotaphFx.name, true, true).GetComponent<FX>();
			this.SwitchToDreamworld();
			// Applies the current world at once, so an activation in the real world starts the
			// fade straight away.
			this.OnWorldChangeStarted((!Game.isDreamworld) ? WorldType.REALWORLD : WorldType.DREAMWORLD);
		}
	}

	public void RemoveSwitchable()
	{
		if (Game.Instance != null)
		{
			Game.Instance._RemoveSwitchableObject(this);
		}
	}

	public void RegisterSwitchable()
	{
		if (Game.Instance != null)
		{
			Game.Instance._AddSwitchableObject(this);
		}
		if (Game.isDreamworld)
		{
			this.SwitchToDreamworld();
		}
		else
		{
			this.SwitchToRealworld();
		}
	}

	public void SwitchToRealworld()
	{
		// Reading renderer.materials after assigning material returns per-renderer copies. Storing
		// them lets the next switch or OnDestroy destroy them instead of leaving them behind.
		this.DestroyMaterialInstances();
		for (int i = 0; i < this.meshes.Length; i++)
		{
			if (this.meshes[i].renderer)
			{
				this.meshes[i].renderer.material = this.realMat;
				this.meshes[i].materialInstances = this.meshes[i].renderer.materials;
			}
		}
	}

	public void SwitchToDreamworld()
	{
		this.DestroyMaterialInstances();
		for (int i = 0; i < this.meshes.Length; i++)
		{
			if (!(this.meshes[i].renderer == null))
			{
				if (!this.alwaysActive)
				{
					// Helper states 0 and 1 get the inactive dream material. alwaysActive or any
					// state above 1 gets the active one.
					if (Script.quest.getQuestHelperState(this.cenotaphHelper) <= 1)
					{
						this.meshes[i].renderer.material = this.dreamInactiveMat;
						this.meshes[i].materialInstances = this.meshes[i].renderer.materials;
						continue;
					}
				}
				this.meshes[i].renderer.material = this.dreamActiveMat;
				this.meshes[i].materialInstances = this.meshes[i].renderer.materials;
			}
		}
	}

	private void DestroyMaterialInstances()
	{
		for (int i = 0; i < this.meshes.Length; i++)
		{
			if (this.meshes[i].materialInstances != null)
			{
				for (int j = 0; j < this.meshes[i].materialInstances.Length; j++)
				{
					UnityEngine.Object.Destroy(this.meshes[i].materialInstances[j]);
				}
				this.meshes[i].materialInstances = null;
			}
		}
	}

	private void _CheckAllCenotaphsForAchievement()
	{
		// Walks the list backwards and stops at the first defined helper still at 1 or below.
		// Names with no defined helper are skipped, so the event is sent only when every defined
		// one is past 1. Callers set this cenotaph's helper to 2 before activating, so it counts
		// as done here.
		for (int i = cenotaph.Cenotaphs.Length - 1; i >= 0; i--)
		{
			string text = cenotaph.Cenotaphs[i];
			if (Script.quest.hasQuestHelper(text))
			{
				if (Script.quest.getQuestHelperState(text) <= 1)
				{
					return;
				}
			}
		}
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.RELICS_OF_THE_FALLEN, NetworkManager.EventValueOp.Add, new object[0]);
	}

	public WorldType switcher
	{
		get
		{
			return WorldType.BOTH;
		}
	}

	/// <summary>
	/// Helper names read by the completion check. A cenotaph whose helper is missing here does not
	/// count toward the event.
	/// </summary>
	public static string[] Cenotaphs = new string[]
	{
		"cenotaph_sacred",
		"cenotaph_thole_house",
		"cenotaph_thole",
		"cenotaph_burial_ground",
		"cenotaph_catacombs",
		"cenotaph_lowcatacombs",
		"cenotaph_outlands",
		"cenotaph_outlands2",
		"cenotaph_oasis",
		"cenotaph_brokenspear",
		"cenotaph_border",
		"cenotaph_hermit",
		"cenotaph_wilds",
		"cenotaph_duratyr",
		"cenotaph_ziggurat",
		"cenotaph_fallen",
		"cenotaph_fallen_fef",
		"cenotaph_kyallisar",
		"cenotaph_sewers1",
		"cenotaph_sewers2",
		"cenotaph_wastes",
		"cenotaph_icecaverns",
		"cenotaph_bastion",
		"cenotaph_oracle",
		"cenotaph_sura_mountains",
		"cenotaph_sura_camp",
		"cenotaph_wastes_north"
	};

	[Serializable]
	public struct MaterialCenoEntry
	{
		public Renderer renderer;

		/// <summary>
		/// Filled at runtime with the renderer's material copies and cleared to null once they are
		/// destroyed.
		/// </summary>
		[HideInInspector]
		public Material[] materialInstances;
	}
}
