/*
 * One push zone of the box puzzle, linking a start slot to a target slot in the controller's boxes
 * array. While the player is inside in the real world and faces boxPosition within the
 * controller's angleTreshold, a box in the start slot with the target slot empty plays the clip
 * named "start-target". The box is then moved to the target slot and the stored quest states are
 * swapped.
 */
using UnityEngine;

public class ti_puzzle_anim_trigger : Trigger
{
    public ti_puzzle_boxes controller = null;
    public GameObject boxPosition = null;

    public int animStartPosition = -1;
    public int animTargetPosition = -1;

    private string animationName;
    private float speedLimit = 4.0f;

    public override void Start()
    {
        base.Start();
    
        // For start 0 and target 1 this gives "0-1", which must match a clip on the box's
        // ObjectAnimator.
        animationName = string.Format("{0}-{1}", animStartPosition, animTargetPosition);
    }

    public void OnTriggerEnter(Collider col)
    {
        if (this.IsPlayerTag(col) == false || ScriptShadows.is_dreamworld())
        {
            return;
        }

        PushBox();
    }

    public void OnTriggerStay(Collider col)
    {
        if (this.IsPlayerTag(col) == false || ScriptShadows.is_dreamworld())
        {
            return;
        }

        PushBox();
    }

    private void PushBox()
    {
        // Clearing the start slot below makes this check fail on later stay calls, so one push
        // plays only once.
        if (Game.player != null && controller.boxes[animStartPosition] != null && controller.boxes[animTargetPosition] == null)
        {
            ObjectAnimator box = null;
            box = controller.getBox(animStartPosition);

            Vector3 dirDoorTranform = (this.boxPosition.transform.position - Game.player.transform.position);
            float angleOfDirs = Vector3.Angle(dirDoorTranform, Game.player.transform.forward);

            if (box && angleOfDirs < controller.angleTreshold)
            {
                box.PlayAnimation(animationName, true);             
                Script.fx.spawnFX("sfx_box_wood_slide02", "sfx_box_wood_slide02", false);
                controller.boxes[animStartPosition] = null;
                controller.boxes[animTargetPosition] = box;
                controller.UpdateQuestsStates(animStartPosition, animTargetPosition);
            }
        }
    }
}
