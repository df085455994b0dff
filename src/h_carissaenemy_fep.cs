using UnityEngine;

public class h_carissaenemy_fep : ActorScript {

    public override void Awake() {
        base.Awake();
        // Health cannot drop below 15 percent, so the 20 percent check in OnHit is always
        // reachable before death.
        m_actor.minimumLifePercent = 0.15f;
    }

    /// <summary>
    /// On hit callback, hit by an attack or a fireball.
    /// </summary>
	/// <param name="damage">Hit damage.</param>
    public override void OnHit(float damage) {
        // Fires once, when health drops below 20 percent, because the helper state moves from 1 to
        // 2.
        if(Script.actor.getActorHealthPercentage("carissa_enemy") < 0.2f && Script.quest.getQuestHelperState("ch4_carissafightswitch") == 1) {
            Script.quest.setQuestHelperState("ch4_carissafightswitch", 2);
            ScriptShadows.start_dialogue("dialogue_fallen_fightswitch", true);
        }
    }

    /// <summary>
    /// This function is called when this pawn dies.
    /// </summary>
    public override void OnDeath() {
    }

    public void OnPickUp() {

    }

    /// <summary>
    /// Raises the interact event.
    /// </summary>
    public override void OnInteract() {
    }
}
