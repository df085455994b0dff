/*
 * Stores a per-instance maximum life override for an AI actor.
 */
using UnityEngine;

public sealed class HexAIController : AIController
{
    float _maximumLife = 0f;

    public override float maximumLife
    {
        get
        {
            // Stored values at or below 0.001, including the initial 0, fall back to the inherited
            // maximum life.
            if (_maximumLife <= 0.001f)
                return base.maximumLife;
            return _maximumLife;
        }
        set
        {
            _maximumLife = value;
        }
    }
}
