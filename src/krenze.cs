/*
 * Fills a boss reward config on interaction: one talisman item, one rune bracket drawn at random
 * for the default monster level, and fixed blood, gold, wood and iron amounts. Hits and death do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

// Actor
// Script Name: krenze
//

public class krenze : ActorScript 
{
	public override void OnInteract()
	{
        Script.actor.BossItemConfig myConfig = new Script.actor.BossItemConfig();

        myConfig.itemsList = new System.Collections.Generic.List<string>();
        myConfig.itemsList.Add("talisman_freya");

        myConfig.runeListBracket = new System.Collections.Generic.List<IItem.DropCategory>();
        myConfig.runeListBracket.Add(DropLootManager.GetRandomRuneBracket(Game.Instance.defaultMonsterLevel));

        myConfig.bloodReward = 5900;
        myConfig.goldReward = 24000;
        myConfig.woodReward = 3600;
        myConfig.ironReward = 730;
	}

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
