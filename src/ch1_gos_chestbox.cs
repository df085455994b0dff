/*
 * On player entry, makes the secret chest interactable and deactivates this trigger.
 */
using UnityEngine;

public class ch1_gos_chestbox : Trigger 
{
	public void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag(col))	
		{
	        Script.obj.makeInteractable("ch1_gos_secretchest",true);
	        gameObject.SetActive(false);
		}
	}
}
