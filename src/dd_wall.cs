/*
 * Opens two walls in sequence and spawns a shield-wall zombie behind each when a collider enters
 * the trigger outside the dream world. The steps are static methods chained by name through
 * ScriptShadows.wait.
 */
using UnityEngine;
public class dd_wall : Trigger {
        
        public dd_wall(){}
        public override void Start(){
    base.Start();
    // Start resets dd_wall to 1, which arms the trigger each time the object starts.
    Script.quest.setQuestHelperState("dd_wall", 1);
}
        public void OnTriggerEnter(Collider col){
    if (!ScriptShadows.is_dreamworld() && Script.quest.getQuestHelperState("dd_wall") == 1)
    {
            ScriptShadows.play_custom_animation("dd_wall01", "open", false, 1.0f);
            // State 3 keeps the trigger from firing again. The first zombie spawns at 0.2 s, the
            // second wall opens at 0.5 s and its zombie spawns at 0.7 s.
            Script.quest.setQuestHelperState("dd_wall", 3);
            ScriptShadows.wait(0.5f, "dd_wall", "SecondWall");
            ScriptShadows.wait(0.2f, "dd_wall", "SummonFirst");

    }

}
        public static void SummonFirst()
        {
            ScriptShadows.spawn_actor_object("dd_walls_spawner01", "zombie_shield_wall", "zombie_shield_wall 4"
            , string.Empty, 1.0f, 0.0f, 0.0f);
        }
        public static void SecondWall()
        {
            ScriptShadows.play_custom_animation("dd_wall02", "open", false, 1.0f);
            ScriptShadows.wait(0.2f, "dd_wall", "SummonSecond");
        }
        public static void SummonSecond()
        {
            ScriptShadows.spawn_actor_object("dd_walls_spawner02", "zombie_shield_wall", "zombie_shield_wall02 4"
          , string.Empty, 1.0f, 0.0f, 0.0f);
        }
}
