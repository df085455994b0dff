/*
 * Runs the war dragon fight and its ending. Start sets minimumLifePercent to 1%. A hit at or below
 * 1.5% ends the fight once, while the 75%, 50% and 25% marks each cast the time stop skill once.
 * The ending coroutine locks controls and menus and replaces the boss with a soul that the player
 * devours. It then makes the player draconite with rewards, finishes side5_101 at state 15, opens
 * bridges and obstacles, autosaves and returns control.
 */
using UnityEngine;
using System.Collections;

public class ch5_it7_wardragon : ActorScript
{
	public static readonly string timeStopSkill = "draconite_time_stop_enemy";

	/// <summary>
	/// Guards the ending so that only the first qualifying hit starts EatSoul.
	/// </summary>
	private bool m_died;

	/// <summary>
	/// One flag per threshold, so each cast happens at most once.
	/// </summary>
	private bool _timeStopCasted75 = false;
	private bool _timeStopCasted50 = false;
	private bool _timeStopCasted25 = false;

	public override void Start()
    {
        base.Start();

        // 0.01 lies below the 0.015 end threshold checked in OnHit.
        m_actor.minimumLifePercent = 0.01f;
    }

    public override void OnInteract() { }
    
    public override void OnHit(float damage)
    {
        // Checked first, so a hit that drops life straight to 1.5% skips any pending time stop
        // casts.
        if (m_actor.lifePercent <= 0.015f && !m_died)
        {
            m_died = true;

            ScriptShadows.disable_controls();
            Script.actor.makeHostile((AIController)m_actor, false);
            GuiMain.Instance.disableMenuOpening = true;
            MusicPlayer.Play("common");

            Script.fx.spawnFX("fx_draconite_death_fanfare_spawner", "it7_wardragon_player_point");

            Game.DoCoroutine(EatSoul());
        }
		else if (m_actor.lifePercent <= 0.75f && !_timeStopCasted75)
		{
			// Only one branch runs per hit. A hit from 80% to 40% casts once and sets only the 75%
			// flag, and the 50% cast waits for the next hit.
			_timeStopCasted75 = true;
			Script.actor.cast((PawnController)m_actor, timeStopSkill);
		}
		else if (m_actor.lifePercent <= 0.50f && !_timeStopCasted50)
		{
			_timeStopCasted50 = true;
			Script.actor.cast((PawnController)m_actor, timeStopSkill);
		}
		else if (m_actor.lifePercent <= 0.25f && !_timeStopCasted25)
		{
			_timeStopCasted25 = true;
			Script.actor.cast((PawnController)m_actor, timeStopSkill);
		}
	}

    IEnumerator EatSoul()
    {
        ScriptShadows.fade_in();
        ScriptShadows.disable_controls();
        GuiMain.Instance.disableMenuOpening = true;
        yield return new WaitForSeconds(1.10f);

        Actor devourerSoul = Script.actor.spawner.spawn("ch5_it7_draconite_end", "draconite_soul_spawner", "draconite_soul");
        ScriptShadows.disable_actor("ch5_it7_wardragon");
        ScriptShadows.teleport_player("ch5_it7_player_end");

        ScriptShadows.look_at_player("draconite_soul");

        ScriptShadows.player_look_at("draconite_soul");
        if (!ScriptShadows.is_dreamworld())
        {
            ScriptShadows.switch_to_player("spirit", true);
        }

        yield return new WaitForSeconds(1f);
        Script.gui.setVisibilityFilmMod(true);

        Script.camera.cameraFollow("ch5_it7_draconite_end_soul_spawn_helper");
        Script.gui.enableGui(false);

        yield return new WaitForSeconds(0.5f);
        ScriptShadows.fade_out();
        Game.player.animator.SetInteger("special_index", 1); // devour
        Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
        yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);


        yield return new WaitForSeconds(0.9f);

        Script.fx.spawnFX("fx_soul_eat_spawner", "ch5_it7_draconite_end");

        yield return new WaitForSeconds(1f);

        // Needs the active map script to be ch5_imperial_tomb_VII_mapscript, whose
        // soulEatProjectile supplies the prefab. The camera then follows the spawned projectile
        // between the two helpers.
        var proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch5_imperial_tomb_VII_mapscript).soulEatProjectile, "ch5_it7_draconite_end_soul_spawn_helper", "ch5_it7_draconite_end_soul_dest_helper", 4f);
        Script.camera._cameraFollow(proj.gameObject);

        yield return new WaitForSeconds(0.3f);
        Game.player.animator.SetInteger("special_index", 0);

        // The soul fades over 4 seconds but is disabled after 3.5.
        Script.actor.fadeOut("draconite_soul", 4);

        yield return new WaitForSeconds(3.5f);
        ScriptShadows.disable_actor("draconite_soul");

        ScriptShadows.fade_in();
        yield return new WaitForSeconds(1f);
        Script.gui.setVisibilityFilmMod(false);

        Script.camera.cameraFollowPlayerInstantly();
        // The player becomes draconite, is healed and receives five equipment items while the
        // screen is faded.
        ScriptShadows.enable_player("draconite", false);
        ScriptShadows.heal_player("draconite");
        ScriptShadows.add_item("heavy_armor_14");
        ScriptShadows.add_item("staff_14_a");
        ScriptShadows.add_item("heavy_boots_14");
        ScriptShadows.add_item("heavy_gloves_14");
        ScriptShadows.add_item("heavy_helm_14");

        yield return new WaitForSeconds(1f);
        ScriptShadows.fade_out();

        yield return new WaitForSeconds(1f);

        Script.soul_acquired(200114);

        yield return new WaitForSeconds(1f);

        // State 15 is the value that stops the before-battle trigger from switching music.
        Script.quest.setQuestFinished("side5_101", 15);
        ScriptShadows.add_exp(1000000);

        yield return new WaitForSeconds(0.5f);

        // One bark is chosen by falon_meta. A second is chosen with kalig_meta ahead of evia_meta.
        if (ScriptShadows.is_learned_player("falon_meta"))
        {
            Script.showBark(Game.player, 13226, 2f, false);
        }
        else
        {
            Script.showBark(Game.player, 13227, 2f, false);
        }

        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            Script.showBark(Game.player, 13228, 2f, false);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            Script.showBark(Game.player, 13229, 2f, false);
        }
        else
        {
            Script.showBark(Game.player, 13230, 2f, false);
        }

        // Obstacles and bridges open only after the soul is devoured and the rewards are given.
        Script.actor.setNavMeshObstacleEnabled("it7_bf_area_entrance_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("it7_bf_area_exit_obstacle", false);
        
        Script.playHelperAnimation("it7_dragon_bridge_enter", "open");
        Script.playHelperAnimation("it7_dragon_bridge_exit_1", "open");
        Script.playHelperAnimation("it7_dragon_bridge_exit_2", "open");

        Script.fx.spawnFX("fx_metal_bridge_open_spawner", "it7_dragon_bridge_exit_1");
        Script.fx.spawnFX("fx_metal_bridge_open_spawner", "it7_dragon_bridge_enter");
        
        // Clears the menu lock that was set when the fight ended.
        GuiMain.Instance.disableMenuOpening = false;

        ScriptShadows.autosave(false);

        ScriptShadows.enable_controls();

        ShadowNetwork.SendEvent(ShadowNetwork.EventType.DRACONITER, NetworkManager.EventValueOp.Add);
    }

    public override void OnDeath() { }
}
