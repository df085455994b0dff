/*
 * Every interaction starts "dialogue_krenze_oracle". Hits and death are ignored.
 */
using UnityEngine;

public class ch6_krenze : ActorScript
{
    public override void OnInteract()
    {
        Script.dialogue.startDialogue("dialogue_krenze_oracle", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
