/*
 * Secret altar. Using it while dd_secret01altar is 1 and while carrying special05 uses up one of
 * the item, reveals the gong stick and starts a timed effect chain. ScriptShadows.wait names this
 * class and the static method to run after each delay. The flag moving to 2 and the turned-off
 * interaction keep the sequence from starting twice.
 */
using UnityEngine;

public class dd_secret01altar : ObjectScript
{
  public override void Start()
  {
    base.Start();
  }
  public override void OnInteract()
  {
    if (Script.quest.getQuestHelperState("dd_secret01altar") == 1 && ScriptShadows.has_item("special05"))
    {
      ScriptShadows.show_object("dd_secret01gongstick");
      // The stick is shown at once but cannot be used until Secret01AltarEffectStop turns
      // interaction back on.
      ScriptShadows.disable_interaction("dd_secret01gongstick");
      Script.fx.spawnFX("fx_statue_rotate_spawner", "gongstick_helper", false);
      Script.playHelperAnimation("Secret01BudhaRight", "rotate");
      Script.playHelperAnimation("Secret01BudhaLeft", "rotate");
      ScriptShadows.remove_item("special05", 1);
      Script.fx.spawnFX("fx_gongstick_drop_altar_spawner", "gongstick_helper", false);
      ScriptShadows.disable_interaction("dd_secret01altar");
      Script.quest.setQuestHelperState("dd_secret01altar", 2);
      // Timeline from the interaction: the flames start at 3 s, the stick effect at 4 s, and the
      // flames stop with the stick becoming usable at 7 s.
      ScriptShadows.wait(3f, "dd_secret01altar", "Secret01AltarEffectStart");
    }
  }
  public static void Secret01AltarEffectStart()
  {
    Script.fx.spawnFX("fx_statue_flame_spawner", "left_budha_flame_helper", "fx_left_budha_flame", false);
    Script.fx.spawnFX("fx_statue_flame_spawner", "right_budha_flame_helper", "fx_right_budha_flame", false);
    // Both delays are counted from this call, so the stick effect comes 1 s into the flames and
    // the stop comes after 4 s.
    ScriptShadows.wait(1f, "dd_secret01altar", "SecretStickEffect");
    ScriptShadows.wait(4f, "dd_secret01altar", "Secret01AltarEffectStop");
  }
  public static void SecretStickEffect()
  {
    Script.fx.spawnFXOnActor("fx_gong_stick_enchanted_spawner", "dd_secret01gongstick", false);
  }
  public static void Secret01AltarEffectStop()
  {
    // These names match the third argument given to spawnFX in Secret01AltarEffectStart, and that
    // match is how these two flames are found again.
    Script.fx.enableFX(false, "fx_right_budha_flame");
    Script.fx.enableFX(false, "fx_left_budha_flame");
    Script.fx.spawnFXOnActor("fx_gong_stick_enchantment_spawner", "dd_secret01gongstick", true);
    ScriptShadows.enable_interaction("dd_secret01gongstick");
    Script.quest.setQuestHelperState("dd_secret01gongstick", 2);
    // The altar actor is turned off last, after the stick has been made usable, so the altar
    // cannot be used again.
    Script.actor.enableActor(false, "dd_secret01altar");
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnDeath()
  {
  }
}
