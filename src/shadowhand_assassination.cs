/*
 * Performs a shadow strike. OnCast either teleports the caster behind a target it has a clear path
 * to, or, when the path is blocked, leaves it to dash toward the target's position. Update
 * finishes the strike once shadowDuration has elapsed. _canHitTarget, chosen in OnCast, decides
 * whether Update applies the post effects, casts the chained onHitSkill and makes the final
 * teleport. During the strike the caster cannot move or turn, and a player caster is removed from
 * the ally list and actor switching is blocked. Update undoes these before destroying the skill
 * object.
 */
using UnityEngine;

public class shadowhand_assassination : SkillScript
{
    [Header("Initial Effect (Stun, Freeze etc...)")]
    public RPGEffect[] effectsInitial;
    [Header("Post Effect (DMG, SLAY etc...)")]
    public RPGEffect[] effect;
    public FX onRevealFX;
    public RPGSkill onHitSkill;
    bool m_activated;
    float m_timer;
    PawnController m_casterPawn;
    PawnController m_targetPawn;
    public float teleportRange = 1f;
    public float maxRange = 5f;//This is max navigation range NOT attack range
    public float shadowDuration = 1f;
    /// <summary>
    /// True when OnCast found a clear path. It stays false for the blocked-path dash, where no
    /// effect lands.
    /// </summary>
    bool _canHitTarget = true;
    /// <summary>
    /// The teleport point behind the target on a hit, or the target's position at cast time on a
    /// dash.
    /// </summary>
    Vector3 _targetPos;
    public void Update()
    {

        if (m_activated)
        {
            if (m_timer < shadowDuration)
            {
                m_timer += Time.deltaTime;
                if (!_canHitTarget)
                {
                    // In the dash case the caster moves maxRange units per second toward
                    // _targetPos. With maxRange 5 and shadowDuration 1 it covers up to about 5
                    // units.
                    m_casterPawn.agent.Move(Utils.DirectionTo(m_casterPawn.transform.position, _targetPos) * maxRange * Time.deltaTime);
                }
            }
            else
            {
                if (_canHitTarget && effect != null)
                {
                    for (int i = 0; i < effect.Length; i++)
                    {

                        m_targetPawn.AddRPGEffect(effect[i], m_casterPawn.gameObject);
                    }
                }

                // The chained skill is cast at the target's current transform, not at the position
                // it had when the strike began.
                if (_canHitTarget && onHitSkill) parent.CastChainedSkillP(onHitSkill, m_targetPawn.transform);

                
                if (_canHitTarget)
                {
                    m_casterPawn.TeleportTo(_targetPos);
                }
                m_casterPawn.canMove = true;
                m_casterPawn.canTurn = true;

                if (m_casterPawn is PlayerController) Game.canSwitchActors = true;

                if (onRevealFX) FX.Spawn(onRevealFX, m_casterPawn.GetBodyMarker(Actor.BodyMarker.BodyCenter), false);
                if(_canHitTarget)//Teleport back if hit
                {
                    m_casterPawn.TeleportTo(_targetPos);
                }
                if (m_casterPawn is PlayerController) Game.Instance._AddAlly(m_casterPawn);
                m_activated = false;
                Object.Destroy(gameObject);
            }
        }
    }
    

    public override bool OnCast(Actor caster, Transform target)
    {
        if (!target) return true;

        m_targetPawn = target.GetComponentInParent<PawnController>();
        if (!m_targetPawn) return true;
        m_casterPawn = caster as PawnController;

        /** begin ranged teleport**/
        _canHitTarget = true;
        if (parent.IsCleanPathLightweight(m_casterPawn.transform, target))
        {
            // A point teleportRange units back along the target's facing, resolved onto the
            // navmesh. With teleportRange 1 it sits one unit behind the target.
            Vector3 targetPos = UnityUtils.GetPointOnNavMeshOrEdge(target.position - target.forward * teleportRange, 0.001f, 1f, 5);
            m_casterPawn.TeleportTo(targetPos);
            m_casterPawn.Face2DInstantly(Utils.DirectionTo(m_casterPawn.transform.position, m_targetPawn.transform.position));
            _targetPos = targetPos;
        } 
        else
        {
            Vector3 dir = Utils.DirectionTo(m_casterPawn.transform.position, m_targetPawn.transform.position);
            Vector3 castPoint = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_casterPawn.transform.position, dir, 0.2f, maxRange); 
            Vector3 targetPos = UnityUtils.GetPointOnNavMeshOrEdge(castPoint, 0.001f, 0.1f, 5);
            m_casterPawn.Face2DInstantly(Utils.DirectionTo(m_casterPawn.transform.position, m_targetPawn.transform.position));
            _canHitTarget = false;
            // Records the target's position at cast time. The dash in Update heads to this point
            // and does not follow later movement.
            _targetPos = m_targetPawn.transform.position;
            
        }
        /** ends ranged teleport**/


        if (m_casterPawn is PlayerController) Game.canSwitchActors = false;
        m_casterPawn.canMove = false;
        m_casterPawn.canTurn = false;//Cant turn means cant cast other skills to avoid AI bugs or controller glitches.

        //Only give effect if the player was in a clean path to target
        if (_canHitTarget && effectsInitial != null)
        {
            for (int i = 0 ; i < effectsInitial.Length ; i++)
            {
                
                m_targetPawn.AddRPGEffect(effectsInitial[i], m_casterPawn.gameObject);
            }
        }
        // Paired with _AddAlly in Update, which adds a player caster back when the strike ends.
        if (m_casterPawn is PlayerController) Game.Instance._RemoveAlly(m_casterPawn, true);





        m_activated = true;
        m_timer = 0;

        return false;
    }
}
