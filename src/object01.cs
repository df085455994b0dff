/*
 * On interaction, fires the open trigger on the first child Animator. On death, drops 10 gold and
 * 2 blood two units above the object.
 */
using UnityEngine;

// Object
// Script Name: object01
//

public class object01 : ObjectScript
{
	public override void OnInteract()
	{
        GetComponentInChildren<Animator>().SetTrigger("open");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
        Script.spawn.spawnItem("gold", 10, transform.position + new Vector3(0f, 2f, 0f), true);
        Script.spawn.spawnItem("blood", 2, transform.position + new Vector3(0f, 2f, 0f), true);
	}
}
