using Lean;
using UnityEngine;

/// <summary>
/// Spawns pooled actors from summonList when a chosen event happens to this object: a hit, its
/// death, an interaction, or the player entering its trigger. An event counts if it equals
/// summonType or appears in additionalSummonTypeCondition. Awake preloads eight pool instances for
/// each listed actor. Spawn rolls a separate chance for each entry, places the spawns at the
/// object's position and facing, and can then disable the object.
/// </summary>
public class object_summoner : ObjectScript
{
    public enum SummonType
    {
        OnDestroy,
        OnHit,
        OnInteract,
        OnPlayerTriggerEnter
    }

    [System.Serializable]
    public struct SummonableActor
    {
        public Actor actor;
        /// <summary>
        /// This is a percent chance. Spawn rolls 0 to 99 and spawns when the roll is below this
        /// value, so 0 never spawns and 100 or more always spawns. For example, 25 spawns on rolls
        /// 0 to 24.
        /// </summary>
        public uint summonChance;
        public bool summonSpawn;
    }

    public SummonType summonType;
    public SummonType[] additionalSummonTypeCondition;

    public SummonableActor[] summonList;

    /// <summary>
    /// When set, the object is disabled after every entry in the list has been rolled.
    /// </summary>
    public bool disableObjectOnSpawn;

    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < summonList.Length; i++)
        {
            // Entries without an actor are skipped, both here and in Spawn.
            if (summonList[i].actor == null)
                continue;

            LeanPool.Preload(summonList[i].actor.gameObject, 8);
        }
    }

    public override void OnHit(float damage)
    {
        // Each hit runs a full set of new rolls over the list.
        if(summonType == SummonType.OnHit || AdditionalConditionPassed(SummonType.OnHit))
            Spawn();
    }

    public override void OnDeath()
    {
        if (summonType == SummonType.OnDestroy || AdditionalConditionPassed(SummonType.OnDestroy))
            Spawn();
    }
    public override void OnInteract()
    {
        if (summonType == SummonType.OnInteract || AdditionalConditionPassed(SummonType.OnInteract))
            Spawn();
    }
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (summonType == SummonType.OnPlayerTriggerEnter || AdditionalConditionPassed(SummonType.OnPlayerTriggerEnter))
                Spawn();
        }
    }

    void Spawn()
    {
        for (int i = 0; i < summonList.Length; i++)
        {
            if (summonList[i].actor == null)
                continue;

            // The integer overload of Random.Range excludes its upper bound, so the roll is 0 to
            // 99.
            int random = UnityEngine.Random.Range(0, 100);
            if (random < summonList[i].summonChance)
                Game.Spawn(summonList[i].actor.gameObject, m_object.transform.position, m_object.transform.forward, summonList[i].summonSpawn);
        }

        if (disableObjectOnSpawn)
            Script.actor.enableActor(false, m_object);
    }

    bool AdditionalConditionPassed(SummonType summonEvent)
    {
        // A null array counts as having no extra conditions.
        if(additionalSummonTypeCondition != null)
        {
            for(int i = 0; i < additionalSummonTypeCondition.Length; i++)
            {
                if(additionalSummonTypeCondition[i] == summonEvent)
                    return true;
            }
        }

        return false;
    }

    bool IsPlayerTag(Collider col)
    {
        // The tag comparison is exact, so only the tag "player" matches.
        if (col.CompareTag("player"))
            return true;

        return false;
    }
}
