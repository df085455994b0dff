/*
 * Places a batch of lightning poles at named helper points, then starts the pole manager's delayed
 * chain lightning. OnCast does work only when lightning_pole_manager.Instance exists; the manager
 * records each pole with its position id and caps the total at maxPoleCount. OnCastEnd removes the
 * parent skill right after casting, while the poles stay with the manager.
 */
using UnityEngine;

public class storm_fury_lightning_poles : SkillScript
{
    public SummonRPGSkill.SpawnData spawnObject;

    public string[] polePositionHelpers;

    // Skill state
    protected Actor m_caster;

    public int maxPoleCount = 8;

    public float chainLightningStartDelay = 1.5f;

    protected RandomGenerator m_randomGenerator = new RandomGenerator();

    #region Logic

    private void OnDespawn()
    {
        m_caster = null;
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        if (lightning_pole_manager.Instance == null)
        {
            // Without a manager, no poles are spawned and true is returned.
            return true;
        }

        // Store caster
        m_caster = caster;

        // Get summon count
        int summonCount = m_randomGenerator.Range(spawnObject.minSpawns, spawnObject.maxSpawns);
        // The roll is clamped to the free slots: with maxPoleCount 8, 6 ids taken and a roll of 4,
        // only 2 poles are placed.
        summonCount = maxPoleCount - lightning_pole_manager.Instance.takenIds.Count < summonCount ?
            maxPoleCount - lightning_pole_manager.Instance.takenIds.Count
            : summonCount;

        // Take random ids
        int[] takenIds = Utils.TakeRandomInts(summonCount, 0, polePositionHelpers.Length - 1, lightning_pole_manager.Instance.takenIds.ToArray());

        // Foreach get helper
        for (int i = 0; i < takenIds.Length; ++i)
        {
            // Rechecked on every pass because AddPole grows takenIds.
            if (lightning_pole_manager.Instance && lightning_pole_manager.Instance.takenIds.Count < maxPoleCount)
            {
                Vector3 helperPos = Script.getHelper(polePositionHelpers[takenIds[i]]).transform.position;

                // Spawn actor
                var actor = Game.Spawn(spawnObject.spawn.gameObject, helperPos, transform.forward, true);

                VikingSerialization.IgnoreSerializable(actor);

                lightning_pole_manager.Instance.AddPole(actor, takenIds[i]);
            }
        }


        // Spawn lightning skill
        if (lightning_pole_manager.Instance)
        {
            // The start delay is handed to the manager, which schedules the lightning.
            lightning_pole_manager.Instance.SpawnLightning(chainLightningStartDelay, m_caster);
        }

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();

        // Remove skill
        ScriptedRPGSkill parentSkill = parent as ScriptedRPGSkill;
        parentSkill.HardRemoveFromScene();
    }

    #endregion

    #region Helpers

    #endregion


}
