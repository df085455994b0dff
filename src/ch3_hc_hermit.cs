/*
 * Non-player hermit who says a random bark at intervals drawn from randomBarkTime and opens
 * dialogue_densok.lua when the player interacts with him.
 */
using UnityEngine;

public class ch3_hc_hermit : ActorScript
{
    /// <summary>
    /// Range that each new bark interval is drawn from.
    /// </summary>
    public RandomFloat randomBarkTime = new RandomFloat(4f, 8f);

    private float _randomBarkTime;

    private float _timer;

    public ch3_hc_hermit() : base()
    {
    }

    public override void Start()
    {
        base.Start();
        _randomBarkTime = randomBarkTime.Randomize();
        _timer = 0f;
    }

    public void Update()
    {
        if (_timer < _randomBarkTime)
        {
            _timer += Time.deltaTime;
        }
        else
        {
            // The timer and interval are reset before the dialogue and cutscene check. A bark
            // skipped during a dialogue or cutscene is therefore not retried; the hermit waits a
            // full new interval.
            _randomBarkTime = randomBarkTime.Randomize();
            _timer = 0f;
            if (Script.dialogue.isDialogue || Script.cutscene.isCutscene)
            {
                return;
            }
            Script.showBark(m_actor, PickRandomBark(), 3f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
    }

    private int PickRandomBark()
    {
        int b = 6350;
        // Integer Random.Range excludes its upper bound, so r is 0, 1 or 2 and each of 6351, 6350
        // and 6357 has a one-in-three chance. The starting value 6350 is always overwritten.
        int r = UnityEngine.Random.Range(0, 3);
        if (r == 0)
        {
            b = 6351;
        }
        else if (r == 1)
        {
            b = 6350;
        }
        else if (r == 2)
        {
            b = 6357;
        }
        return b;
    }

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_densok.lua", true);
    }
}
