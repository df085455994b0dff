/*
 * Hides an assigned weapon object when the AI controller on the same object fires its fake-death
 * event, and shows it again a set delay after the resurrect event. Both handlers are hooked up in
 * Awake.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AIController))]
public class FakeDeathHideWeapon : MonoBehaviour
{
	public GameObject weaponToHideOnDeath;
	private AIController _aiActor;
	public float weaponToHideRespawnDelay = 2.5f;

	void Awake()
	{
        _aiActor = GetComponent<AIController>();
        if(_aiActor)
        {
            _aiActor.onFakeDeath += OnFakeDeath;
            _aiActor.onResurrectDelegate += OnResurrect;
        }
	}

	void OnFakeDeath(Actor source)
	{
		if(weaponToHideOnDeath != null)
		{
			weaponToHideOnDeath.SetActive(false);
		}
	}

	void OnResurrect()
	{
		if(weaponToHideOnDeath != null)
		{
			Game.DoCoroutine(ShowHiddenWeapon(weaponToHideRespawnDelay));
		}
	}

	IEnumerator ShowHiddenWeapon(float delay)
	{
		yield return new WaitForSeconds(delay);

		// The weapon can be destroyed during the wait, so it is checked again.
		if(weaponToHideOnDeath != null)
		{
			weaponToHideOnDeath.SetActive(true);
		}
	}
}
