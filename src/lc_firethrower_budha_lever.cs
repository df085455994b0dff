/*
 * A lever that flips every attached fire trap and asks the puzzle controller to refresh. It then
 * turns the fire riddle sound effect on if any of four named fire helpers is still active, and off
 * when all are out.
 */
using UnityEngine;
public class lc_firethrower_budha_lever : ObjectScript {
        public TrapController[] attachedTraps;        
        public lc_small_puzzle_controller controller;
        
        public lc_firethrower_budha_lever(){}
        public override void OnDeath() {
        }
        public override void OnHit(float damage) {
        }
        public override void OnInteract() {
           

            for(int i=0;i<attachedTraps.Length;i++)
            {
                // Each trap is set to the opposite of its current isActive, so pulling twice
                // restores the original pattern.
                attachedTraps[i].TrapSetActive(!attachedTraps[i].isActive);
            }
            
            controller.Refresh();
            TrapController _trap = null;

            _trap = Script.getHelper("budha_fire_1_3") as TrapController;

            // as TrapController gives null when the helper is missing or of another type, and the
            // check then fails. The first active trap found enables the effect and ends the
            // method.
            if (_trap && _trap.isActive)
			{
	            Script.fx.enableFX(true, "fire_riddle_sfx_disableOn");
	            return;
			}
			
            _trap = Script.getHelper("budha_fire_3") as TrapController;

            if (_trap && _trap.isActive)
			{
                Script.fx.enableFX(true, "fire_riddle_sfx_disableOn");
                return;
			}
			
            _trap = Script.getHelper("budha_fire_2") as TrapController;

            if (_trap && _trap.isActive)
			{
                Script.fx.enableFX(true, "fire_riddle_sfx_disableOn");
                return;
			}
			
            _trap = Script.getHelper("budha_fire_1_4") as TrapController;

            if (_trap && _trap.isActive)
			{
                Script.fx.enableFX(true, "fire_riddle_sfx_disableOn");
                return;
			}
			
            // Reached only when none of the four traps is active.
            Script.fx.enableFX(false, "fire_riddle_sfx_disableOn");
        }
}
