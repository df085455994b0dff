/// <summary>
/// Lever inside the bastion that lets the player out. OnInteract locks controls and starts
/// BastionOpen, which plays the lever animation, opens the gate, lifts its obstacle and walks the
/// player to an outside point. OnMoveFinish then closes the gate and returns the fifteen characters
/// the gate script removed to the map roster. It also sets ch5_in_bastion to 1 and plays "common"
/// music.
/// </summary>
public class ch5_border_bastion_lever : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.disable_controls();
        Game.DoCoroutine(BastionOpen());
    }

    public System.Collections.IEnumerator BastionOpen()
    {
        // Menu opening stays blocked from here until OnMoveFinish clears it.
        GuiMain.Instance.disableMenuOpening = true;

        // The GetComponent result is used without a check, so the lever needs an ObjectAnimator.
        this.GetComponent<ObjectAnimator>().PlayAnimation("activate");

        yield return new UnityEngine.WaitForSeconds(0.5f);

        Script.fx.spawnFX("fx_bastion_gate_open", "ch5_bastion_gate_fx_point");

        Script.playHelperAnimation("ch5_border_bastion_gate_left", "open");
        Script.playHelperAnimation("ch5_border_bastion_gate_right", "open");
        Script.actor.setNavMeshObstacleEnabled("ch5_border_bastion_gate_obstacle", false);

        yield return new UnityEngine.WaitForSeconds(2f);

        Script.actor.movePlayerTo("ch5_bastion_player_out_point", OnMoveFinish, true, true);
    }

    public void OnMoveFinish()
    {
        GuiMain.Instance.disableMenuOpening = false;

        Script.actor.setNavMeshObstacleEnabled( "ch5_border_bastion_gate_obstacle", true );

        Script.playHelperAnimation("ch5_border_bastion_gate_left", "close");
        Script.playHelperAnimation("ch5_border_bastion_gate_right", "close");
        Script.fx.spawnFX("fx_bastion_gate_close", "ch5_bastion_gate_fx_point");

        // Base
        ScriptShadows.enable_map_player("kalig_meta");
        ScriptShadows.enable_map_player("evia_meta");
        ScriptShadows.enable_map_player("jasker_meta");
        ScriptShadows.enable_map_player("ishkai_meta");

        // Advanced
        ScriptShadows.enable_map_player("zaar_meta");
        ScriptShadows.enable_map_player("ironclad_meta");
        ScriptShadows.enable_map_player("sebekan_meta");
        ScriptShadows.enable_map_player("woodman_meta");
        ScriptShadows.enable_map_player("wasp_meta");
        ScriptShadows.enable_map_player("carissa_meta");

        // Expert
        ScriptShadows.enable_map_player("falon_meta");
        ScriptShadows.enable_map_player("shadowhand_meta");
        ScriptShadows.enable_map_player("draconite_meta");
        ScriptShadows.enable_map_player("necromancer_meta");
        ScriptShadows.enable_map_player("chromaton_meta");

        ScriptShadows.enable_controls();

        // 1 means outside; ch5_border_defences_mapscript removes characters only when it reads 2.
        Script.quest.setQuestHelperState("ch5_in_bastion", 1);
        MusicPlayer.Play("common");
    }
}
