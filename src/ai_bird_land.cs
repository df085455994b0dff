/*
 * Lands a flying pawn over the duration of its animator state. On entry it picks a landing point:
 * 3 units ahead of the pawn first, then straight below, and otherwise birdFlyHeight lower. Each
 * update eases position and roll toward that point by normalized state time. On exit it snaps
 * there, makes the pawn a Following type that can turn, and re-enables its nav agent.
 */
using UnityEngine;

public sealed class ai_bird_land : ai_base
{
    Vector3 srcPosition;
    Vector3 dstPosition;
    float m_landingSrcRoll;
    float m_landingDstRoll;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if (m_pawn.isEnabled)
        {
            animator.speed = 1f;
        }

        srcPosition = m_pawn.transform.position;
        RaycastHit hitInfo;
        // Rays start 100 units above and reach 1000 down against water and terrain, so a pawn high
        // above the ground still finds it; birdLandingFX goes to FX.Spawn only when a hit is
        // found.
        if (Physics.Raycast(m_pawn.transform.position + Vector3.up * 100f + m_pawn.transform.forward * 3f, Vector3.down, out hitInfo, 1000f, Game.Instance.waterMask | Game.Instance.terrainMask))
        {
            dstPosition = hitInfo.point;
            if (m_pawn.birdLandingFX != null)
            {
                FX.Spawn(m_pawn.birdLandingFX, dstPosition, Quaternion.identity);
            }
        }
        else if (Physics.Raycast(m_pawn.transform.position + Vector3.up * 100f, Vector3.down, out hitInfo, 1000f, Game.Instance.waterMask | Game.Instance.terrainMask))
        {
            dstPosition = hitInfo.point;
            if (m_pawn.birdLandingFX != null)
            {
                FX.Spawn(m_pawn.birdLandingFX, dstPosition, Quaternion.identity);
            }
        }
        else
        {
            dstPosition = srcPosition - Vector3.up * m_pawn.birdFlyHeight;
        }
        // rolling
        m_landingSrcRoll = m_pawn.transform.rotation.eulerAngles.z;
        // eulerAngles.z lies between 0 and 360, so a roll of 350 targets 360 and unwinds by 10
        // degrees instead of 350, while a roll of 20 targets 0.
        m_landingDstRoll = (Mathf.Abs(m_landingSrcRoll) > 180f) ? (360f * Mathf.Sign(m_landingSrcRoll)) : (0f);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (m_pawn == null)
        {
            return;
        }
        
        // Ease-out curve 1 − (1 − t)²: at half the state time the pawn has covered 75% of the
        // descent.
        float normalized = 1f - stateInfo.normalizedTime;
        normalized *= normalized;
        normalized = 1f - normalized;
        
        m_pawn.transform.position = Vector3.Lerp(srcPosition, dstPosition, normalized);

        Quaternion rotation = m_pawn.transform.rotation;
        Vector3 eulerAngles = rotation.eulerAngles;
        eulerAngles.z = Mathf.Lerp(m_landingSrcRoll, m_landingDstRoll, normalized);
        rotation.eulerAngles = eulerAngles;
        m_pawn.transform.rotation = rotation;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (m_pawn == null)
        {
            return;
        }
        // The position is written before the nav agent is enabled, so the agent starts from the
        // landing point.
        m_pawn.transform.position = dstPosition;
        m_pawn.aiType = AIController.AIType.Following;
        m_pawn.canTurn = true;
        m_pawn.SetNavAgentEnabled(true);
    }
}
