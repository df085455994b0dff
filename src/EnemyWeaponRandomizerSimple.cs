/*
 * Gives an enemy one randomly chosen weapon renderer and, if a coin flip or the shieldEnabled
 * setting allows, one random shield, and hides all the others. It passes the weapon's element type
 * and any animator override to the AIController. It sets the block chance by whether a shield is
 * shown. For summoning enemies the chosen pieces stay hidden, their indices are kept, and
 * _OnSummon shows them when the controller raises its summoning delegate. Awake subscribes, then
 * Start records the default block chance before AssignRandom can zero it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyWeaponRandomizerSimple : MonoBehaviour
{
	public List<RandomizableWeapons> weapons;
	public SkinnedMeshRenderer[] shields;
	public bool shieldEnabled;
	public bool randomShieldEnabled = true;

	/// <summary>
	/// Scratch index reused for both the weapon pick and the shield pick.
	/// </summary>
	private int m_randomIndex;
	private AIController m_AiController;
	/// <summary>
	/// Captured in Start before DisableShields sets blockChance to 0, so EnableRandomShield can put
	/// the original value back.
	/// </summary>
	private int m_defaultBlockChance;
	/// <summary>
	/// -1 means no weapon is waiting for summoning; set only when the controller summons.
	/// </summary>
	private int m_weaponIndex = -1;
	private int m_shieldIndex = -1;

	public void Awake()
	{
		m_AiController = GetComponent<AIController>();
		// Needs an AIController on the same GameObject, since it is used here with no null check.
		m_AiController.onSummoningDelegate += new AIController.OnSummoningDelegate(_OnSummon);
	}

	private void _OnSummon()
	{
		// Shows only the pieces that EnableRandomWeapon and EnableRandomShield hid for a summoning
		// enemy.
		if(m_weaponIndex != -1)
		{
			weapons[m_weaponIndex].weapon.gameObject.SetActive(true);
		}

		if(m_shieldIndex != -1)
		{
			shields[m_shieldIndex].gameObject.SetActive(true);
		}
	}

	void Start()
	{
		if(randomShieldEnabled)
		{
			// The integer Random.Range excludes its maximum, so this gives 0 or 1 at even odds and
			// the default case is never taken.
			switch(Random.Range(0, 2))
			{
				case 0:
				shieldEnabled = true;
				break;

				case 1:
				shieldEnabled = false;
				break;

				default:
				shieldEnabled = false;
				break;
			}
		}

		if(m_AiController)
		{
			// Must run before AssignRandom, because DisableShields overwrites blockChance with 0.
			m_defaultBlockChance = m_AiController.blockChance;
		}

		AssignRandom();
	}

	private void AssignRandom()
	{
		if(m_AiController && weapons.Count > 0)
		{
			// For 3 weapons this yields 0, 1 or 2.
			m_randomIndex = Random.Range(0, weapons.Count);
			EnableRandomWeapon(m_randomIndex);
		}

		// With an empty shield array blockChance is left at its current value.
		if(m_AiController && shields.Length > 0)
		{
			if(shieldEnabled)
			{
				m_randomIndex = Random.Range(0, shields.Length);
				EnableRandomShield(m_randomIndex);
			}
			else
			{
				DisableShields();
			}
		}
	}

	private void EnableRandomWeapon(int index)
	{
		// Hides every entry first, so at most the chosen weapon ends up shown.
		for(int i = 0; i < weapons.Count; ++i)
		{
			RandomizableWeapons entry = weapons[i];
			if(entry != null && entry.weapon != null)
			{
				entry.weapon.gameObject.SetActive(false);
				entry.weapon.enabled = false;
			}
		}

		if(weapons[index] != null)
		{
			if(weapons[index].weapon != null)
			{
				// A summoning enemy keeps the weapon hidden, and its index is stored for
				// _OnSummon.
				if(!m_AiController.summons)
				{
					weapons[index].weapon.gameObject.SetActive(true);
				}
				else
				{
					weapons[index].weapon.gameObject.SetActive(false);
					m_weaponIndex = index;
				}
				// The renderer is enabled even while its GameObject is inactive, so it draws as
				// soon as _OnSummon activates the object.
				weapons[index].weapon.enabled = true;
				m_AiController.baseElementType = weapons[index].elementType;
			}

			if(weapons[index].specificAnimator != null)
			{
				// Needs an Animator on the controller's GameObject.
				m_AiController.GetComponent<Animator>().runtimeAnimatorController = weapons[index].specificAnimator;
			}
		}
	}

	private void EnableRandomShield(int index)
	{
		// Also zeroes blockChance, which is restored below only when the chosen shield is not
		// null.
		DisableShields();
		if(shields[index] != null)
		{
			if(!m_AiController.summons)
			{
				shields[index].gameObject.SetActive(true);
			}
			else
			{
				shields[index].gameObject.SetActive(false);
				m_shieldIndex = index;
			}
			shields[index].enabled = true;
			m_AiController.blockChance = m_defaultBlockChance;
		}
	}

	private void DisableShields()
	{
		foreach(SkinnedMeshRenderer shield in shields)
		{
			if(shield != null)
			{
				// Only the renderer component is turned off; the shield GameObjects stay active.
				shield.enabled = false;
			}
		}
		m_AiController.blockChance = 0;
	}
}

[System.Serializable]
public sealed class RandomizableWeapons
{
	public SkinnedMeshRenderer weapon;
	public RuntimeAnimatorController specificAnimator;
	public RPGActor.ElementType elementType = RPGActor.ElementType.Blunt;
}
