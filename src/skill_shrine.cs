/*
 * A skill cast that adds skillPointsReward to every playable actor and shows a two-line caption
 * for 2.5 seconds, such as "+1" and a localized word. It then sets the first level-up notificator
 * of each usable actor that is a PlayerController, asks GuiCharactersManager to refresh, and
 * always returns true.
 */
using UnityEngine;

public class skill_shrine : SkillScript {
    
    public int skillPointsReward = 1;

    public override bool OnCast(Actor caster, Transform target) {
        for (int i = 0; i < Game.playableActors.Length; i++) {
            Game.playableActors[i].skillPoints += skillPointsReward;
        }
        GuiScreenCaption.Instance.DisplayMessage(GuiScreenCaption.DisplayType.TwoLines, GFLanguageManager.GetTextValue(203572), "+" + skillPointsReward + " " + GFLanguageManager.GetTextValue(203578), 2.5f);
        if (Game.Instance) {
            for (int i = 0; i < Game.usableActors.Length; i++) {
                PlayerController playerController = Game.Instance.GetActor(Game.usableActors[i]) as PlayerController;
                if (playerController) {
                    playerController.lvlupNotificators[0] = true;
                }
            }
            if (GuiCharactersManager.Instance) {
                GuiCharactersManager.Instance.RefreshNotificators();
            }
        }
        return true;
    }
}
