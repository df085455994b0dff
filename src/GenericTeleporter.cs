/*
 * Moves the casting actor to a new spot picked by one of four strategies, with a fade-out, a
 * position change, and a fade-in. OnCast picks the destination: a random helper far enough away, a
 * random point in a named nav mesh area, a nav mesh point around the target, or a point from a
 * distance-filtered, shuffled area pool. It then starts TeleportCo. While an AI caster is hidden
 * it cannot be targeted, attack, cast or be attacked, and these flags are restored after twice the
 * fade duration. OnCast always returns true.
 */
using UnityEngine;
using System.Collections;
using NavMeshExtension;

public class GenericTeleporter : SkillScript
{

	private const int Attempts = 10;

	public enum PositionPickType
	{
		OneOfHelpers,
		SpecificNavMeshArea,
		AroundTargetOnNavMesh,
		DistanceNavAreaFromPool,
	}

	public PositionPickType positionPickType;

	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.OneOfHelpers)]
	public string[] helpers;
	/// <summary>
	/// Used as the minimum helper distance for OneOfHelpers and as the inner radius for
	/// AroundTargetOnNavMesh.
	/// </summary>
	public float minDistance = 10f;

	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.SpecificNavMeshArea)]
	public string area;

	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.AnyOf, PositionPickType.AroundTargetOnNavMesh, PositionPickType.DistanceNavAreaFromPool)]
	public float maxDistance = 20f;


	[ShowWhenAttribute("positionPickType", ShowWhenAttribute.Condition.Equals, PositionPickType.DistanceNavAreaFromPool)]
	public string[] areas;


	public bool turnToPlayer;
	public FX targetFX;
	public Vector3 targetFXOffset;
	public float actorFadeDuration = 0.5f;

	private NavMeshObject.AreaContext m_navMeshAreaContext;
	/// <summary>
	/// Shuffles a copy of the area names, so insertion order differs per cast while the configured
	/// array keeps its order. An area that contains the caster is skipped unless it is the only one
	/// listed, which keeps the caster from landing in the area it already stands in.
	/// </summary>
	private void _RegeneratePool(Vector3 position, Vector3 casterPos)
	{
		if (m_navMeshAreaContext == null)
			m_navMeshAreaContext = new NavMeshObject.AreaContext();

		m_navMeshAreaContext.Reset();

		string[] _areas = new string[areas.Length];
		areas.CopyTo(_areas, 0);

		UnityUtils.Shuffle(_areas);

		for (int i = 0; i < _areas.Length; ++i)
		{
			NavMeshObject area = NavMeshManager.Instance.GetObject(_areas[i]);

			if (area == null || (area.IsPointInside(casterPos) && _areas.Length > 1))
				continue;

			if (area != null)
				area.InsertAreasBasedOnDistance2D(ref m_navMeshAreaContext, position, maxDistance*maxDistance);
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{

		switch (positionPickType)
		{
			case PositionPickType.OneOfHelpers:
				if (helpers == null || helpers.Length == 0)
					return true;

				// try to teleport Attempts times
				for (int i = 0; i < Attempts; i++)
				{
					// Helpers are drawn at random, with repeats possible. An unresolved name or
					// one within minDistance uses up an attempt, and after all 10 fail the caster
					// does not move.
					Helper helper = Script.getHelper(helpers[Random.Range(0, helpers.Length)]);

					if (!helper)
						continue;

					// Squared distances are compared, so with minDistance 10 the helper must be
					// more than 10 units away (squared more than 100).
					if ((helper.transform.position - caster.transform.position).sqrMagnitude > (minDistance * minDistance))
					{
						Game.DoCoroutine(TeleportCo(helper, caster, targetFX, targetFXOffset, actorFadeDuration));
						return true;
					}
				}

				break;
			case PositionPickType.SpecificNavMeshArea:
				NavMeshObject navMeshArea = NavMeshManager.Instance.GetObject(area);

				// The area is missing, so no teleport happens.
				if (navMeshArea == null)
					return true;

				Vector3 ran = navMeshArea.RandomPointInsidePreciseConvex2D(parent.randomGenerator);

				Game.DoCoroutine(TeleportCo(ran, caster, targetFX, targetFXOffset, actorFadeDuration));
				break;
			case PositionPickType.AroundTargetOnNavMesh:
				Vector3 p = UnityUtils.GetPointOnNavMeshOrEdge(target.position, minDistance, maxDistance);
				Game.DoCoroutine(TeleportCo(p, caster, targetFX, targetFXOffset, actorFadeDuration));
				break;
			case PositionPickType.DistanceNavAreaFromPool:
				_RegeneratePool(target.position, caster.transform.position);

				Vector3 pp = Contextual.RandomPointInsidePreciseConvex2D(m_navMeshAreaContext, target.position, parent.randomGenerator);
				Game.DoCoroutine(TeleportCo(pp, caster, targetFX, targetFXOffset, actorFadeDuration));
				break;

		}


		return true;
	}


	/// <summary>
	/// The destination is read from the helper after the first wait, so a helper that moves during
	/// the fade-out is followed. This otherwise matches the position overload.
	/// </summary>
	IEnumerator TeleportCo(Helper helper, Actor caster, FX teleportFx, Vector3 fxOffset, float duration)
	{
		AIController ai = caster as AIController;

		if (teleportFx)
			FX.Spawn(teleportFx, caster.transform.position + fxOffset, Quaternion.identity);

		caster.FadeOut(duration);

		if (ai)
		{
			ai.MakeTargettable(false);
			ai.canAttack = false;
			ai.canCastSpells = false;
			ai.MakeAttackable(false);
		}

		yield return new WaitForSeconds(duration);

		// Fades in and moves in the same frame, so the arrival effect plays at the new spot.
		caster.FadeIn(duration);
		caster.TeleportTo(helper.transform.position);

		if (teleportFx)
			FX.Spawn(teleportFx, helper.transform.position + fxOffset, Quaternion.identity);

		if (ai && turnToPlayer)
		{
			ai.Face2DInstantly(Game.player.transform.position - caster.transform.position);
		}

		// The second wait keeps the AI disabled while it fades in. The full sequence takes twice
		// the duration.
		yield return new WaitForSeconds(duration);

		if (ai)
		{
			ai.MakeTargettable(true);
			ai.canAttack = true;
			ai.canCastSpells = true;
			ai.MakeAttackable(true);
		}
	}

	IEnumerator TeleportCo(Vector3 teleportPosition, Actor caster, FX teleportFx, Vector3 fxOffset, float duration)
	{
		AIController ai = caster as AIController;

		if (teleportFx)
			FX.Spawn(teleportFx, caster.transform.position + fxOffset, Quaternion.identity);

		caster.FadeOut(duration);

		if (ai)
		{
			ai.MakeTargettable(false);
			ai.canAttack = false;
			ai.canCastSpells = false;
			ai.MakeAttackable(false);
		}

		yield return new WaitForSeconds(duration);

		caster.FadeIn(duration);
		caster.TeleportTo(teleportPosition);

		if (teleportFx)
			FX.Spawn(teleportFx, teleportPosition + fxOffset, Quaternion.identity);

		if (ai && turnToPlayer)
		{
			ai.Face2DInstantly(Game.player.transform.position - caster.transform.position);
		}

		yield return new WaitForSeconds(duration);

		if (ai)
		{
			ai.MakeTargettable(true);
			ai.canAttack = true;
			ai.canCastSpells = true;
			ai.MakeAttackable(true);
		}
	}
}
