/*
 * Hexes qualifying AI inside radius around the target or aim point for hexDuration seconds and
 * adds hexEffects to each hexed actor. The point is first passed through GetClosestPointOnNavMesh,
 * and the area effect plays there.
 */
using UnityEngine;

public class sebekan_hex_skill : SkillScript
{
    public FX areaCastFx;

    [Header("Hex RPG Effect")]
    public RPGEffect[] hexEffects;
    public float hexDuration = 5f;

    public float fallbackRange = 3f;

    public float radius = 3f;
    public int maxTargetHits = 5;

    public override bool OnCast(Actor caster, Transform target)
    {
        Vector3 targetPos = Vector3.zero;

        if (target)
            targetPos = target.position;
        else
        {
            // Gamepad aims fallbackRange ahead of the caster; other devices use the mouse cast
            // point.
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                targetPos = caster.transform.position + caster.transform.forward.normalized * fallbackRange;
            else
                targetPos = parent.MouseCastPosition;
        }

        targetPos = UnityUtils.GetClosestPointOnNavMesh(targetPos, 0.1f, 0.2f);

        if (areaCastFx)
            FX.Spawn(areaCastFx, targetPos, Quaternion.identity);

        Collider[] cols = new Collider[maxTargetHits];
        // The OverlapSphere result replaces the preallocated array, so its length is the full hit
        // count.
        cols = Physics.OverlapSphere(targetPos, radius, (int)caster.attackMask);

        for (int i = 0; i < cols.Length; i++)
        {
            // This counts colliders examined, not actors hexed. With maxTargetHits 5, the sixth
            // collider ends the cast even if earlier ones were skipped.
            if (i >= maxTargetHits)
                return true;
            
            if (cols[i] != null)
            {
                AIController ai = cols[i].GetComponent<AIController>();
                // There is no hostility check here, so the caster's attackMask alone decides which
                // AI can be hexed.
                if (ai && !ai.isDead && ai.targettable && (ai.summons && ai.summonState == AIController.SummonState.Summoned || !ai.summons))
                {
                    // Effects go on the actor that Hex returns, and only when it is an
                    // AIController.
                    AIController hexedAi = ai.Hex(hexDuration, false) as AIController;
                    if (hexedAi && hexEffects != null)
                        for (int j = 0; j < hexEffects.Length; j++)
                            hexedAi.AddRPGEffect(hexEffects[j], caster.gameObject);
                }
            }
        }

        return true;
    }
}
