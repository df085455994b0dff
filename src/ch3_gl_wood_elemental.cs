/// <summary>
/// Each death decrements quest helper "ch4_riddlecounter" and stores it. Once the value is 1 or
/// less, it re-enables riddlestone interaction, opens the root with fx, re-enables saving and lifts
/// "medlar_barrier". From 3, the second death triggers this.
/// </summary>
public class ch3_gl_wood_elemental : ActorScript
{
    public override void OnDeath()
    {
        int questHelperState = Script.quest.getQuestHelperState("ch4_riddlecounter");
        questHelperState--;
        Script.quest.setQuestHelperState("ch4_riddlecounter", questHelperState);
        if (questHelperState <= 1)
        {
            ScriptShadows.enable_interaction("ch4_gl_riddlestone");
            Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim", "open");
            Script.fx.spawnFX("fx_root_opening_spawner", "tay_jungle_root_anim", false);
            ScriptShadows.enable_save();
            Script.actor.setNavMeshObstacleEnabled("medlar_barrier", false);
        }
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }
}
