/*
 * Sets off rows of explosions one after another across ritual points for a necromancer enemy.
 * OnCast reads the caster's current teleport spot to choose the left or up row set and its
 * direction. Update fires one row every delay seconds, spawning exploFx and applying each effect
 * within entityDamageRadius at every helper named in the row. After the last row, Update destroys
 * the skill object.
 */
using UnityEngine;

public class necromancer_enemy_ritual_skill : SkillScript
{
    public FX exploFx;
    public float delay = 0.8f;
    public float entityDamageRadius = 3.0f;
    public RPGEffect[] effects;
    public NecromancerEnemyRitualEntity[] left;
    public NecromancerEnemyRitualEntity[] up;
    private Actor _caster;
    private dlc_necromancer_enemy _necroScript;
    private NecromancerEnemyRitualEntity[] _currentSidePoints;
    private bool _active;
    private float _timer;
    private int _currentIndex;
    private bool _invertDirection;

    void Update()
    {
        if (_active)
        {
            if (_timer > 0.0f)
            {
                _timer -= Time.deltaTime;
            }
            else
            {
                if (_invertDirection)
                {
                    if (_currentIndex >= 0)
                    {
                        for (int c = 0; c < _currentSidePoints[_currentIndex].entities.Length; c++)
                        {
                            // Each entry in entities is a helper name, resolved through
                            // Script.getHelper.
                            Helper ent = Script.getHelper(_currentSidePoints[_currentIndex].entities[c]);
                            SpawnRitualEntity(ent.transform);
                        }
                        _currentIndex--;
                        _timer = delay;
                    }
                    else
                    {
                        _active = false;
                        GameObject.Destroy(gameObject);
                    }
                }
                else
                {
                    // The forward walk explodes every row up to and including the last; the
                    // reverse walk likewise reaches index 0.
                    if (_currentIndex < _currentSidePoints.Length)
                    {
                        for (int c = 0; c < _currentSidePoints[_currentIndex].entities.Length; c++)
                        {
                            Helper ent = Script.getHelper(_currentSidePoints[_currentIndex].entities[c]);
                            SpawnRitualEntity(ent.transform);
                        }
                        _currentIndex++;
                        _timer = delay;
                    }
                    else
                    {
                        _active = false;
                        GameObject.Destroy(gameObject);
                    }
                }
            }
        }
    }

    void SpawnRitualEntity(Transform place)
    {
        Vector3 destPos = place.transform.position;
        FX.Spawn(exploFx, destPos, Quaternion.identity);
        for (int c = 0; c < effects.Length; c++)
        {
            parent.ApplyEffects(effects[c], destPos, entityDamageRadius);
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        _caster = caster;
        _necroScript = caster.GetComponent<dlc_necromancer_enemy>();

        // Without the enemy script, the cast returns true and nothing is started.
        if (_necroScript == null)
        {
            return true;
        }

        bool verticalSidePath = true;
        // Spots 0 and 1 use left, walked backwards from spot 1. Every other spot uses up, walked
        // backwards only from spot 2.
        if (_necroScript.CurrentTeleportSpotIndex != 0 && _necroScript.CurrentTeleportSpotIndex != 1)
        {
            verticalSidePath = false;
        }

        _currentSidePoints = verticalSidePath ? left : up;
        if (verticalSidePath)
        {
            _invertDirection = _necroScript.CurrentTeleportSpotIndex == 1;
        }
        else
        {
            _invertDirection = _necroScript.CurrentTeleportSpotIndex == 2;
        }

        _active = true;
        // The first row also waits one delay. With 0.8 seconds and three rows, the rows fire at
        // 0.8, 1.6 and 2.4 seconds, and the object is destroyed at 3.2.
        _timer = delay;
        _currentIndex = _invertDirection ? _currentSidePoints.Length - 1 : 0;

        return false;
    }
}

[System.Serializable]
public class NecromancerEnemyRitualEntity
{
    /// <summary>
    /// Helper names that make up one row; all of them explode in the same frame.
    /// </summary>
    public string[] entities;
}
