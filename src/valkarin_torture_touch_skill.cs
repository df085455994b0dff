/*
 * Spawns onPlayerFx on the current player's transform, plus that character's FX when the player's
 * uniqueName is carissa_meta or evia_meta.
 */
using UnityEngine;

public class valkarin_torture_touch_skill : SkillScript
{
    public FX onPlayerFx;
    public FX onCarissaFx;
    public FX onEviaFx;

    public override bool OnCast(Actor caster, Transform target)
    {
        if (onPlayerFx)
        {
            FX.Spawn(onPlayerFx, Game.player.transform, false, true);
        }

        // Because uniqueName holds a single value, at most one of these two checks can pass.
        if(onCarissaFx && Game.player.uniqueName == "carissa_meta")
        {
            FX.Spawn(onCarissaFx, Game.player.transform, false, true);
        }

        if (onEviaFx && Game.player.uniqueName == "evia_meta")
        {
            FX.Spawn(onEviaFx, Game.player.transform, false, true);
        }
        return true;
    }
}
