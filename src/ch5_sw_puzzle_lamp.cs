/*
 * Candle lamp in a lighting puzzle that the map's ch5_wastes_mapscript evaluates. Each interaction
 * toggles this lamp's flame and then asks the map script whether the puzzle is solved. If it is,
 * the lamp disables all lamps and runs SpawnChest, which shows lightning and reveals an
 * interactable chest. A lamp counts as correct when its lit state matches solutionLamp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_sw_puzzle_lamp : ObjectScript
{
    public bool solutionLamp = false;

    public FX fireFxPrefab;
    public Transform fireFxPinPoint;

    private bool m_isLit = false;
    private FX m_spawnedFireFx;

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        ToggleLit();

        // The cast assumes the current map script is a ch5_wastes_mapscript; on any other map it
        // throws InvalidCastException.
        if (((ch5_wastes_mapscript)Game.Instance.mapScript).IsPuzzleCorrect())
        {
            ((ch5_wastes_mapscript)Game.Instance.mapScript).DisableAllLamps();
            Game.DoCoroutine(SpawnChest());
        }
    }

    public void ToggleLit()
    {
        if (m_isLit)
        {
            m_isLit = false;
            if (m_spawnedFireFx)
            {
                // The flame fades over 3 s, and the off sound plays only when a flame effect
                // existed.
                m_spawnedFireFx.FadeOut(FX.ComponentMask.All, 3f);
                m_spawnedFireFx = null;
                Script.fx.spawnFX("sfx_fire_candle_off_spawner", fireFxPinPoint.position, Quaternion.identity);
            }
        }
        else
        {
            m_isLit = true;
            m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint, true, true).GetComponent<FX>();
            Script.fx.spawnFX("sfx_fire_candle_on_spawner", fireFxPinPoint.position, Quaternion.identity);
        }
    }

    public void Initialize()
    {
        // Only the effect is spawned here: no sound plays and m_isLit is left unchanged.
        if (m_isLit)
        {
            m_spawnedFireFx = FX.Spawn(fireFxPrefab, fireFxPinPoint, true, true).GetComponent<FX>();
        }
    }

    public bool IsCorrect()
    {
        // Correct means lit for a solution lamp and unlit for any other lamp. For example,
        // solutionLamp true with m_isLit false returns false.
        if (solutionLamp && m_isLit)
        {
            return true;
        }

        if (!solutionLamp && !m_isLit)
        {
            return true;
        }

        return false;
    }

    public void Disable()
    {
        Script.obj.makeInteractable(m_object, false);
    }

    public IEnumerator SpawnChest()
    {
        Script.camera.cameraTransition("puzzle_camera_helper", 1f, 3.5f, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.fx.spawnFX("fx_lightning_bolt_spawner", "puzzle_camera_helper");
        yield return new WaitForSeconds(0.3f);
        Script.fx.spawnFX("sfx_lightning_bolt_spawner", "puzzle_camera_helper");
        Script.playHelperAnimation("puzzle_chest_animator", "resize");
        Script.obj.makeInteractable("sura_chest_candle_puzzle", true);

        yield return new WaitForSeconds(4f);

        // The chest's nav-mesh obstacle is enabled 1 + 0.3 + 4 = 5.3 s after the sequence starts.
        Script.actor.setNavMeshObstacleEnabled("secret_chest_obstacle", true);
    }
}
