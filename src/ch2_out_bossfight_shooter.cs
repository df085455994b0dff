/*
 * Drives a ranged boss that moves along a row of platforms. A hit on any platform makes the boss
 * leave for a safer one. Update also counts down a random 4 to 7 second timer while the boss
 * stands still, and when it runs out the boss moves to a neighbouring platform. Spells are allowed
 * only while the boss stands still. On death the platforms are made untargetable, and after 4
 * seconds the gate-opening ending runs if boss_melee is also dead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ch2_out_bossfight_shooter : ActorScript
{
    /// <summary>
    /// x and y are the lower and upper bounds, in seconds, passed to Random.Range.
    /// </summary>
    protected static readonly Vector2 AutoMoveDuration = new Vector2(4, 7);

    /// <summary>
    /// The list order defines adjacency. GetSafePlatform treats lower indices as left and higher
    /// indices as right.
    /// </summary>
    public List<ch2_out_bossfight_platform> platforms;
    private float autoMoveTimer;

    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < platforms.Count; ++i)
        {
            // This is a plain assignment, so it replaces any handler the platform already had.
            platforms[i].onHit = OnPlatformHit;
        }

        autoMoveTimer = UnityEngine.Random.Range(AutoMoveDuration.x, AutoMoveDuration.y);

        AIController enemy = m_actor as AIController;
        if (enemy != null)
        {
            // A small stopping distance makes the boss walk close to the platform's navigation
            // point.
            enemy.manualMoveStopingDistance = 0.25f;
        }
    }

    private void Update()
    {
        // A speed under 0.05 counts as standing still. Only then does the timer run down and spell
        // casting get enabled.
        if (m_actor.agent.velocity.magnitude < 0.05f)
        {
            autoMoveTimer -= Time.deltaTime;
            if (!m_actor.canCastSpells)
                m_actor.canCastSpells = true;
        }
        else
        {
            // While moving, the timer is held at 5 seconds or more. After the boss stops, at least
            // 5 seconds pass before the next automatic move.
            autoMoveTimer = Mathf.Max(autoMoveTimer, 5f);
            if (m_actor.canCastSpells)
                m_actor.canCastSpells = false;
        }

        if (autoMoveTimer <= 0f)
        {
            // The new time is added rather than assigned, so any overshoot carries over. For
            // example, -0.02 plus a roll of 5.5 gives 5.48.
            autoMoveTimer += UnityEngine.Random.Range(AutoMoveDuration.x, AutoMoveDuration.y);

            int standingIndex = GetStandingPlatformIndex(m_actor);
            // The integer Range(-1, 2) yields -1, 0 or 1, and the result is clamped into the list.
            // At index 0, a roll of -1 clamps back to 0, so the boss's own platform can be picked
            // as the one to leave.
            int randomIndex = standingIndex + UnityEngine.Random.Range(-1, 2);
            randomIndex = Mathf.Clamp(randomIndex, 0, platforms.Count - 1);
            MoveAwayFromPlatform(platforms[randomIndex]);
        }
    }

    public override void OnHit(float damage) { }

    public override void OnDeath()
    {
        SetPlatformsTargetable(false);

        Script.camera.cameraTransition(m_actor.gameObject, 2.5f, 2.0f, 2.0f, 0.5f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        Script.actor.enableActor(true, "nomad_warrior_after_bf_cs_1");
        // The 4-second delay leaves time for the camera transition on the dying boss.
        StartCoroutine(DelayedOpenBossDoors(4));
    }

    private IEnumerator DelayedOpenBossDoors(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Without boss_melee dead, nothing opens here; boss_melee's own death handler performs the
        // same check on boss_archer.
        if (Script.actor.isActorDead("boss_melee"))
        {
            Script.fx.spawnFX("fx_spawner_bf_end", "bossfight_player_enter", false);
            MusicPlayer.Play("common");

            Script.cutscene.playObjectAnimations("enter_gate_animator", "open");
            Script.actor.setNavMeshObstacleEnabled("ch2_out_bf_enter_obstacle", false);
            StartCoroutine(AfterBfCs());
        }
    }

    private IEnumerator AfterBfCs()
    {
        Script.camera.cameraTransition("nomad_warrior_after_bf_cs_1", 1.0f, 3.5f, 1.0f, 4.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        Script.actor.moveTo("nomad_warrior_after_bf_cs_1", "bossfight_player_enter", null);
        yield return new WaitForSeconds(1.5f);
        Script.cutscene.playObjectAnimations("leave_gate_animator", "open");
        Script.actor.setNavMeshObstacleEnabled("ch2_out_bf_leave_obstacle", false);
        yield return new WaitForSeconds(2.0f);
        Script.actor.attackPlayer("nomad_warrior_after_bf_cs_1");
    }

    public override void OnInteract() { }

    public void OnFightBegin()
    {
        SetPlatformsTargetable(true);
    }

    protected void SetPlatformsTargetable(bool targetable)
    {
        for (int i = 0; i < platforms.Count; ++i)
        {
            ch2_out_bossfight_platform platform = platforms[i];
            if (platform != null)
            {
                platform.GetObjectController().SetGamepadTargetable(targetable);
            }
        }
    }

    /// <summary>
    /// Any hit on a platform is treated as a reason to leave that platform.
    /// </summary>
    protected void OnPlatformHit(float damage, ch2_out_bossfight_platform platform)
    {
        MoveAwayFromPlatform(platform);
    }

    protected void MoveAwayFromPlatform(ch2_out_bossfight_platform platform)
    {
        AIController ai = m_actor as AIController;
        var safePlatform = GetSafePlatform(ai, platform);
        if (safePlatform != null)
        {
            // The boss is not hostile while it walks. The arrival callback restores hostility and
            // hands rotation control back.
            ai.MakeHostile(false);

            // The navigation point is snapped onto the navmesh so the move target is reachable.
            Vector3 targetPosition = UnityUtils.GetClosestPointOnNavMesh(safePlatform.navigationPoint.position);

            ai.agent.updateRotation = true;
            Script.actor.moveActorTo(ai, targetPosition, () =>
            {
                ai.agent.updateRotation = false;
                ai.MakeHostile(true);
            }, true);
        }
    }

    protected int GetStandingPlatformIndex(Actor actor)
    {
        // Chooses the platform whose navigation point is nearest by squared distance. An empty
        // list returns 0.
        int index = 0;
        float minDistance = float.MaxValue;
        Vector3 actorPos = actor.transform.position;

        for (int i = 0; i < platforms.Count; ++i)
        {
            float distSq = Utils.DistanceSq(actorPos, platforms[i].navigationPoint.position);
            if (distSq < minDistance)
            {
                minDistance = distSq;
                index = i;
            }
        }
        return index;
    }

    protected ch2_out_bossfight_platform GetSafePlatform(AIController ai, ch2_out_bossfight_platform unsafePlatform)
    {
        int standingIndex = GetStandingPlatformIndex(ai);
        // Stays 0 if the given platform is not in the list, so platform 0 is then treated as
        // unsafe.
        int unsafeIndex = 0;

        for (int i = 0; i < platforms.Count; ++i)
        {
            if (platforms[i] == unsafePlatform)
            {
                unsafeIndex = i;
                break;
            }
        }

        int nAviableLeftPlatforms = 0;
        int nAviableRightPlatforms = 0;

        for (int i = standingIndex - 1; i >= 0; --i)
        {
            if (!platforms[i].GetObjectController().isDead && i != unsafeIndex)
            {
                ++nAviableLeftPlatforms;
            }
            else break;
        }
        for (int i = standingIndex + 1; i < platforms.Count; ++i)
        {
            if (!platforms[i].GetObjectController().isDead && i != unsafeIndex)
            {
                ++nAviableRightPlatforms;
            }
            else break;
        }

        // Example with five live platforms: the boss stands on 2 and 0 is hit. The left count is
        // 1, because the count stops at 0, and the right count is 2. Since 1 is not greater than
        // 2, the boss moves.
        if (unsafeIndex < standingIndex)  // safe platforms are on right
        {
            if (nAviableLeftPlatforms > nAviableRightPlatforms)// nothing to do - unsafe platform is on edge and we can stay
                return null;
        }
        else if (unsafeIndex > standingIndex) // safe platforms are on left
        {
            if (nAviableRightPlatforms > nAviableLeftPlatforms) // nothing to do - unsafe platform is on edge and we can stay
                return null;
        }

        // With no live neighbour on either side, the boss stays where it is.
        if (nAviableRightPlatforms == 0 && nAviableLeftPlatforms == 0) // nothing to do, we have nowhere to move
            return null;

        int selectedIndex = standingIndex;

        // The boss moves into the longer run, half its length rounded up; ties go left. In the
        // example above, 2 + ceil(2 * 0.5) gives 3.
        if (nAviableRightPlatforms > nAviableLeftPlatforms)
        {
            selectedIndex = standingIndex + Mathf.CeilToInt(nAviableRightPlatforms * 0.5f);
        }
        else
        {
            selectedIndex = standingIndex - Mathf.CeilToInt(nAviableLeftPlatforms * 0.5f);
        }


        // The choice then shifts to a neighbour with more life. The right neighbour is checked
        // last, so it wins over the left. For example, with 3 at 0.4, 2 at 0.9 and 4 at 0.6, the
        // result is 4.
        float selectedPlatformLifePercent = platforms[selectedIndex].GetObjectController().lifePercent;
        int ind = selectedIndex;

        if (selectedIndex > 0)
        {
            if (platforms[selectedIndex - 1].GetObjectController().lifePercent > selectedPlatformLifePercent)
            {
                selectedIndex = ind - 1;
            }
        }
        if (ind < platforms.Count - 1)
        {
            if (platforms[ind + 1].GetObjectController().lifePercent > selectedPlatformLifePercent)
            {
                selectedIndex = ind + 1;
            }
        }

        return platforms[selectedIndex];
    }
}
