/*
 * Places a land mine on the first cast and detonates it on the second, or when its duration runs
 * out, or when the mine object dies. The mine and the skill instance that placed it are held in
 * static fields, so only one mine exists at a time and a later instance can detonate it.
 * ProcessUse switches between the two uses and reconfigures the caster's skill. While a mine is
 * out, the skill costs no mana, casts instantly and shows the second-use icon. Detonation applies
 * the effects through ExplodeAddEffect, then OnRemoveSpawn starts the cooldown and tears down the
 * mine and the placing instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Lean;


public class urshak_land_mine : SkillScript
{
	/// <summary>
	/// Shared by every instance. Null means no mine is placed.
	/// </summary>
	public static ObjectController spawnedObject;
	public static urshak_land_mine spawn = null;
	public Sprite secondUseIcon;
	public Vector2 spawnRange;
	public RPGEffect[] effects;
	public ObjectController land_mine_obj_prefab;
	
	[Header("FXs")]
	public FX onHitFx;
	public FX onExplodeFx;

	bool m_exploded;
	Actor m_caster;
	/// <summary>
	/// Seconds this instance has counted while a mine exists. When it reaches duration, the mine
	/// detonates.
	/// </summary>
	float m_timer;

	public float cooldown = 12f;
	public float manaCost = 50.0f;
	public float duration = 30.0f;
	public float radius = 2.0f;
	public string skillName = "urshak_land_mine";


	private List<Actor> _hitActors = new List<Actor>();


	public void Update()
	{
		if (spawnedObject && !m_exploded)
		{
			if (m_timer < duration)
				m_timer += Time.deltaTime;
			else
				_LandMineOnDeath();
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster;

		// ProcessUse returns whether a mine is still out, so the cast returns true only after a
		// detonation.
		return !ProcessUse();
	}

	private void _LandMineOnDeath()
	{
		if (spawnedObject)
		{
			// Unsubscribing first keeps the Kill in OnRemoveSpawn from re-entering this handler.
			spawnedObject.onDeathDelegate -= _LandMineOnDeath;
			
			ExplodeAddEffect();

			OnRemoveSpawn();
		}
	}

	private void OnRemoveSpawn()
	{
		if (m_caster)
		{
			var caster = m_caster as RPGActor;
			if (caster)
			{
				// Restores the first-use settings: the use animation, the full mana cost and no
				// insta-cast.
				caster.SetSkillUseAnimation(skillName , true);
				caster.SetSkillManaCost(skillName, manaCost);
				caster.SetSkillInstaCast(skillName, false);
			}

			var pawn = m_caster as PawnController;
			// The cooldown is charged against the RPGSkill of the placing instance, which is held
			// in spawn.
			if (pawn && spawn)
			{
				var rpg_skill = spawn.GetComponent<RPGSkill>();
				var player_skill = pawn.GetSkill(skillName);
				pawn.TriggerCooldown(player_skill, rpg_skill, cooldown);
			}

			GuiMain.Instance.panel.skills.UpdateSkills();
		}

		if (spawnedObject)
		{
			if (spawnedObject.WreckSpawner != null)
			{
				spawnedObject.WreckSpawner.Reset();
				spawnedObject.WreckSpawner.SpawnWrecks(null);
			}

			// Kill runs only on a living mine, and RemoveFromScene runs only if the object still
			// exists afterwards.
			if (!spawnedObject.isDead)
				spawnedObject.Kill();

			if (spawnedObject)
				spawnedObject.RemoveFromScene();

		}

		// The placing instance is destroyed along with the mine, then both statics are cleared for
		// the next placement.
		if (spawn)
		{
			Destroy(spawn.gameObject);
		}

		spawn = null;

		spawnedObject = null;

		return;
	}

	public override void Preload()
	{
		base.Preload();

		if (onHitFx)
			LeanPool.Preload(onHitFx, 1);

		if (onExplodeFx)
			LeanPool.Preload(onExplodeFx, 1);

		if (land_mine_obj_prefab)
			LeanPool.Preload(land_mine_obj_prefab.gameObject, 1);
	}

	public bool ProcessUse()
	{
		if (!spawnedObject)
		{
			// The mine is placed ahead of the caster, between spawnRange.x and spawnRange.y, on
			// the navmesh or at its edge.
			var spawnPos = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_caster.transform.position, m_caster.transform.forward, spawnRange.x, spawnRange.y);

			var landMine = Game.Spawn(land_mine_obj_prefab.gameObject, spawnPos, m_caster.transform.forward);

			var thisSpawn = landMine as ObjectController;
			if (thisSpawn)
			{
				spawnedObject = thisSpawn;
				// Removing before adding leaves exactly one subscription.
				thisSpawn.onDeathDelegate -= _LandMineOnDeath;
				thisSpawn.onDeathDelegate += _LandMineOnDeath;
			}

			GuiMain.Instance.panel.skills.UpdateSkills();

			spawn = this;
			
			VikingSerialization.IgnoreSerializable(landMine);
		}
		else
		{
			if (spawnedObject && spawn)
			{
				// The handler was subscribed on the placing instance, so it is removed from that
				// instance rather than this one.
				spawnedObject.onDeathDelegate -= spawn._LandMineOnDeath;
			}
			
			ExplodeAddEffect();

			OnRemoveSpawn();
		}
		
		var caster = m_caster as RPGActor;
		if (caster)
		{
			// Right after placing, spawnedObject is set, so the mana cost becomes 0 and insta-cast
			// turns on. After detonation, both return to their first-use values.
			caster.SetSkillUseAnimation(skillName, spawnedObject == null);
			caster.SetSkillManaCost(skillName	, spawnedObject == null ? manaCost : 0.0f);
			caster.SetSkillInstaCast(skillName, spawnedObject != null);
		}

		GuiMain.Instance.panel.skills.UpdateSkills();

		return spawnedObject != null;
	}

	public void ExplodeAddEffect()
	{
		if (!m_exploded)
		{
			if (spawnedObject && onExplodeFx)
				FX.Spawn(onExplodeFx, spawnedObject.transform.position, Quaternion.identity);

			m_exploded = true;

			// m_exploded limits each instance to one explosion. Hits are read into the parent's
			// shared collider buffer using the parent's attack mask.
			int count = Physics.OverlapSphereNonAlloc(spawnedObject.transform.position, radius, parent.colliderHits, parent.AttackMask(m_caster));
			Actor actor = null;
			AIController pawn = null;
			_hitActors.Clear();

			for (int i = 0; i < count; ++i)
			{
				if (parent.colliderHits[i] == null)
					continue;

				actor = parent.colliderHits[i].GetComponent<Actor>();
				if (actor == null)
					actor = parent.colliderHits[i].GetComponentInParent<Actor>();
				if (actor == null)
					continue;

				if (actor.isDead)
					continue;

				pawn = actor as AIController;
				if (pawn && (!pawn.targettable || (pawn.summons && pawn.summonState != AIController.SummonState.Summoned)))
					continue;

				// An actor with several colliders is affected only once.
				if (_hitActors.Contains(actor))
					continue;

				_hitActors.Add(actor);

				for (int y = 0; y < effects.Length; ++y)
				{
					actor.AddRPGEffect(effects[y], m_caster.gameObject);
				}

				
				if (onHitFx)
					FX.Spawn(onHitFx, actor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
			}
		}
	}

	public override Sprite GetCustomIcon()
	{
		return spawnedObject == null ? parent.icon : secondUseIcon;
	}

	// Only changes the icon if landmine is spawned 
	// Check the skill component of the player to see the logic for icon change
	public override bool CanUseCustomIcon()
	{
		return spawnedObject;
	}
	public override float GetCustomCooldown()
	{
		// While a mine is out, the fixed cooldown is reported instead of the base value.
		return spawnedObject == null ? base.GetCustomCooldown() : cooldown;
	}

	public override float GetCustomCooldownPopUp()
	{
		return cooldown;
	}
}
