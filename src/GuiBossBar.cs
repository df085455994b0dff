/*
 * Shows a top bar for whatever actor the current player selects: its name, its life, shield or
 * hit-count numbers, its level, and a comma-separated line of resistances and special abilities.
 * Start hooks SetActor into the player's selection delegate, and the player-switch listener moves
 * that hook to the new player. SetActor filters each selection and then fills the bars and labels,
 * and Update refreshes the numeric text every frame while the bar is active. ResistanceText and
 * SpecialAbilitiesText both append to resistanceText and share m_entryResistance to decide whether
 * a ", " separator is needed, so the text and the flag must be cleared together before a rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBossBar : MonoBehaviour
{
	public GuiLife bossLifeBar;

	public GuiLife bossShieldBar;

	public UnityEngine.UI.Text bossName;

	public UnityEngine.UI.Image background;

	public UnityEngine.UI.Text guiLifeText;

	public UnityEngine.UI.Text levelText;

	public UnityEngine.UI.Text resistanceText;

	public UnityEngine.UI.Image shieldIcon;

	/// <summary>
	/// HitCountLimiter found on the displayed actor, or null. When present and no shield is active,
	/// Update shows hit-count progress instead of life.
	/// </summary>
	private HitCountLimiter m_actorHitCounter;

	/// <summary>
	/// True once any entry has been written to resistanceText since it was last cleared. It is the
	/// only thing that decides whether the next entry is preceded by ", ".
	/// </summary>
	private bool m_entryResistance;

	/// <summary>
	/// Actor currently shown, or null after Hide. SetActor uses it to ignore a repeated selection,
	/// and ChangeRpgEffect uses it to rebuild the resistance line.
	/// </summary>
	private Actor m_lastSelectActor;

	/// <summary>
	/// Lets OnEnable skip its Hide on the first enable, which Unity runs before Start; Start then
	/// hides the bar itself.
	/// </summary>
	private bool m_isStarted;

	private GUIStyle m_styleForCompute = new GUIStyle();

	/// <summary>
	/// While true, SetActor ignores every selection and the bar keeps whatever it currently shows.
	/// Start resets it to false.
	/// </summary>
	public bool manualSelectTarget { get; set; }

	private void Start()
	{
		m_isStarted = true;
		Hide();
		// Removing the handler before adding it leaves a single subscription even if SetActor was
		// already registered on this player.
		Game.player.onSelectActorDelegate -= SetActor;
		Game.player.onSelectActorDelegate += SetActor;
		// Removed again in OnDestroy.
		Game.playerChanged += _PlayerSwitchListener;
		manualSelectTarget = false;
	}

	/// <summary>
	/// Moves the selection hook from the old player to the new one. oldP may be null when there was
	/// no previous player, but newP is dereferenced and must not be null.
	/// </summary>
	private void _PlayerSwitchListener(PlayerController oldP, PlayerController newP)
	{
		if (oldP != null)
		{
			oldP.onSelectActorDelegate -= SetActor;
		}
		newP.onSelectActorDelegate -= SetActor;
		newP.onSelectActorDelegate += SetActor;
		// Shows the new player's current target at once. If it is the actor already displayed, the
		// same-actor check in SetActor leaves the bar unchanged.
		SetActor(newP.target);
	}

	private void Update()
	{
		// Runs only while the bar's object is active, because Hide deactivates it. bossLifeBar is
		// dereferenced here, so it must be assigned.
		if (guiLifeText && bossLifeBar.actor)
		{
			// The profile setting is read only after the save-data check passes, so the console
			// flag alone controls visibility until a profile is loaded.
			if (GuiConsole.visibleHpInfo || (VikingSerialization.IsSaveDataLoaded() && VikingSerialization.currentProfile.settings.hpBarEnabled))
			{
				guiLifeText.gameObject.SetActive(true);
			}
			else
			{
				guiLifeText.gameObject.SetActive(false);
			}
			// An active shield takes precedence over hit counts and life. For example, a shield of
			// 12.2 out of 40 displays as "13/40" because both values are rounded up.
			if (bossShieldBar && bossShieldBar.actor && bossShieldBar.actor.isShieldActive)
			{
				// Checking first means enabled is assigned only when the state actually changes,
				// not on every frame.
				if (!shieldIcon.enabled)
				{
					shieldIcon.enabled = true;
				}
				guiLifeText.text = $"{Mathf.CeilToInt(bossShieldBar.actor.shield)}/{Mathf.CeilToInt(bossShieldBar.actor.maximumShield)}";
			}
			else
			{
				if (shieldIcon.enabled)
				{
					shieldIcon.enabled = false;
				}
				if (m_actorHitCounter)
				{
					// Shows the limiter's current limit over the length of its limits array, for
					// example "2/5" for a limiter with five entries.
					guiLifeText.text = $"{m_actorHitCounter.CurrentLimit()}/{m_actorHitCounter.limits.Length}";
				}
				else
				{
					// Life is rounded up, so 0.3 remaining life shows as 1 rather than 0, and
					// 149.2 out of 300 shows as "150/300".
					guiLifeText.text = $"{Mathf.CeilToInt(bossLifeBar.actor.life)}/{Mathf.CeilToInt(bossLifeBar.actor.maximumLife)}";
				}
			}
		}
	}

	private void OnDestroy()
	{
		Game.playerChanged -= _PlayerSwitchListener;
		// Unsubscribes from every player in Game.players, since the listener may have moved the
		// hook onto any of them. This runs only while Game.Instance is non-null.
		if (Game.Instance != null)
		{
			for (int i = 0; i < Game.players.Count; i++)
			{
				PlayerController playerController = Game.players[i] as PlayerController;
				playerController.onSelectActorDelegate -= SetActor;
			}
		}
	}

	private void OnEnable()
	{
		// When the bar is re-enabled with nothing selected, it hides itself again.
		if (m_lastSelectActor == null && m_isStarted)
		{
			Hide();
		}
	}

	/// <summary>
	/// Filters run in a fixed order: gamepad manual targeting (unless force is set), same actor as
	/// shown, open message box, manualSelectTarget, and finally null or disabled top bar, which
	/// hides the bar. A null selection while already hidden stops at the same-actor check, because
	/// Hide leaves m_lastSelectActor null.
	/// </summary>
	public void SetActor(Actor selectActor, bool force = false)
	{
		// With a gamepad active and manual targeting on, only calls that pass force as true get
		// past this point.
		if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad && Game.ManualGamepadTargeting && !force)
		{
			return;
		}
		if (m_lastSelectActor == selectActor)
		{
			return;
		}
		if (MessageBox.visible)
		{
			return;
		}
		if (manualSelectTarget)
		{
			return;
		}
		if (selectActor == null || !selectActor.enableTopBar)
		{
			Hide();
			return;
		}
		// Two kinds of actor hide the bar: objects that cannot be destroyed but have
		// interactionUI, and AI controllers marked as NPCs.
		bool hideBar = false;
		if (selectActor is ObjectController)
		{
			ObjectController objectController = selectActor as ObjectController;
			hideBar = (!objectController.CheckDestroyable() && objectController.interactionUI);
		}
		else if (selectActor is AIController)
		{
			AIController aiController = selectActor as AIController;
			if (aiController.isNpc)
			{
				hideBar = true;
			}
		}
		if (hideBar)
		{
			Hide();
			return;
		}
		// The actor is remembered even if Show does not activate the bar because GuiHide is set.
		// In that case a later selection of the same actor returns at the equality check.
		m_lastSelectActor = selectActor;
		Show();
		bossLifeBar.SetActor(selectActor);
		bossLifeBar.fastChangeProgress = true;
		// Appends the creature type in parentheses for RPG actors whose type is not 0, Ghost or
		// Animal, giving something like "Name (type text)".
		if (selectActor is RPGActor && (selectActor as RPGActor).creatureType != 0 && (selectActor as RPGActor).creatureType != RPGActor.CreatureType.Ghost && (selectActor as RPGActor).creatureType != RPGActor.CreatureType.Animal)
		{
			bossName.text = selectActor.displayName.text + " (" + RPGUtils.GetCreatureTypeText((selectActor as RPGActor).creatureType) + ")";
		}
		else
		{
			bossName.text = selectActor.displayName.text;
		}
		// GetComponent returns null when the actor has no limiter, and Update then falls back to
		// showing life.
		m_actorHitCounter = selectActor.GetComponent<HitCountLimiter>();
		RPGActor rpgActor = selectActor as RPGActor;
		bossShieldBar.SetActor(selectActor);
		bossShieldBar.fastChangeProgress = true;
		// Rebuilds the line from empty in the order Slash, Blunt, Pierce, Fire, Ice, Lightning,
		// Poison, Earth, Dark, followed by special abilities. This order is the order the entries
		// appear on screen. Earth has no case in ResistanceText, so it adds nothing.
		if (rpgActor != null)
		{
			resistanceText.text = string.Empty;
			m_entryResistance = false;
			ResistanceText(RPGActor.ElementType.Slash, rpgActor.GetElementResistance(RPGActor.ElementType.Slash), rpgActor);
			ResistanceText(RPGActor.ElementType.Blunt, rpgActor.GetElementResistance(RPGActor.ElementType.Blunt), rpgActor);
			ResistanceText(RPGActor.ElementType.Pierce, rpgActor.GetElementResistance(RPGActor.ElementType.Pierce), rpgActor);
			ResistanceText(RPGActor.ElementType.Fire, rpgActor.GetElementResistance(RPGActor.ElementType.Fire), rpgActor);
			ResistanceText(RPGActor.ElementType.Ice, rpgActor.GetElementResistance(RPGActor.ElementType.Ice), rpgActor);
			ResistanceText(RPGActor.ElementType.Lightning, rpgActor.GetElementResistance(RPGActor.ElementType.Lightning), rpgActor);
			ResistanceText(RPGActor.ElementType.Poison, rpgActor.GetElementResistance(RPGActor.ElementType.Poison), rpgActor);
			ResistanceText(RPGActor.ElementType.Earth, rpgActor.GetElementResistance(RPGActor.ElementType.Earth), rpgActor);
			ResistanceText(RPGActor.ElementType.Dark, rpgActor.GetElementResistance(RPGActor.ElementType.Dark), rpgActor);
			// Abilities continue the same line, using the flag the resistance entries left behind.
			SpecialAbilitiesText(m_lastSelectActor);
			levelText.text = rpgActor.level.ToString();
		}
		else
		{
			resistanceText.text = string.Empty;
			// A non-RPG actor can show only the damage-immunity text.
			if (selectActor.IsImmuneAgainst(Actor.ImmunityType.Damage))
			{
				resistanceText.text = GFLanguageManager.GetText(204186);
			}
		}
	}

	public void Show()
	{
		// The bar stays inactive while the main GUI is hidden.
		if (!GuiMain.Instance.GuiHide)
		{
			base.gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		// Clearing the remembered actor lets the next SetActor call, even for the same actor, get
		// past the equality check.
		m_lastSelectActor = null;
		// Unity's bool conversion is false for a destroyed object, so this guards the SetActive
		// call.
		if (gameObject)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds only the Fire, Ice, Lightning, Poison and Dark entries for the displayed RPG actor.
	/// Physical resistances and abilities are not appended again, so afterwards the line holds only
	/// these five. It does nothing when no RPG actor is shown.
	/// </summary>
	public void ChangeRpgEffect()
	{
		RPGActor rpgActor = m_lastSelectActor as RPGActor;
		if (rpgActor == null)
		{
			return;
		}
		resistanceText.text = string.Empty;
		m_entryResistance = false;
		ResistanceText(RPGActor.ElementType.Fire, rpgActor.GetElementResistance(RPGActor.ElementType.Fire), m_lastSelectActor);
		ResistanceText(RPGActor.ElementType.Ice, rpgActor.GetElementResistance(RPGActor.ElementType.Ice), m_lastSelectActor);
		ResistanceText(RPGActor.ElementType.Lightning, rpgActor.GetElementResistance(RPGActor.ElementType.Lightning), m_lastSelectActor);
		ResistanceText(RPGActor.ElementType.Poison, rpgActor.GetElementResistance(RPGActor.ElementType.Poison), m_lastSelectActor);
		ResistanceText(RPGActor.ElementType.Dark, rpgActor.GetElementResistance(RPGActor.ElementType.Dark), m_lastSelectActor);
	}

	private void ResistanceText(RPGActor.ElementType elementType, float resistanceValue, Actor actor)
	{
		// A damage-immune actor replaces the whole line with the immunity text on every call.
		// Special abilities appended afterwards follow it with a separator.
		if (actor.IsImmuneAgainst(Actor.ImmunityType.Damage))
		{
			resistanceText.text = GFLanguageManager.GetText(204186);
			m_entryResistance = true;
			return;
		}
		// The separator is empty for the first entry in the line. It is computed only once here,
		// because each call appends at most one entry.
		string separator = (!m_entryResistance) ? string.Empty : ", ";
		// The four bands do not overlap: below 0, 55 up to but not including 100, exactly 100, and
		// above 100. A value from 0 up to just under 55 adds nothing, so 30 adds nothing while 70
		// adds the middle-band entry. Elements without a case add nothing.
		switch (elementType)
		{
		case RPGActor.ElementType.Fire:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203542)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201735)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203541)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203543)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Ice:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203545)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201736)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203544)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203546)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Lightning:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203548)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201737)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203547)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203549)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Poison:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203551)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201738)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203550)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203552)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Dark:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203554)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201739)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203553)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203555)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Blunt:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203563)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201734)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203562)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203564)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Slash:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203557)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201732)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203556)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203558)}";
				m_entryResistance = true;
			}
			break;
		case RPGActor.ElementType.Pierce:
			if (resistanceValue < 0f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203560)}";
				m_entryResistance = true;
			}
			if (55f <= resistanceValue && resistanceValue < 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(201733)}";
				m_entryResistance = true;
			}
			if (resistanceValue == 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203559)}";
				m_entryResistance = true;
			}
			if (resistanceValue > 100f)
			{
				Text label = resistanceText;
				label.text += $"{separator}{GFLanguageManager.GetText(203561)}";
				m_entryResistance = true;
			}
			break;
		}
	}

	/// <summary>
	/// Only AIControllers contribute, and a null abilities array adds nothing. Each ability adds
	/// one entry in array order, and abilities without a case are skipped.
	/// </summary>
	private void SpecialAbilitiesText(Actor actor)
	{
		AIController aiController = actor as AIController;
		if (!aiController)
		{
			return;
		}
		AIController.SpecialAbilities[] abilities = aiController.specialAbilities;
		string separator = string.Empty;
		if (abilities != null)
		{
			for (int i = 0; i < abilities.Length; i++)
			{
				// Recomputed on every iteration because the first append sets the flag, so every
				// later entry needs ", " before it.
				separator = ((!m_entryResistance) ? string.Empty : ", ");
				switch (abilities[i])
				{
				case AIController.SpecialAbilities.ShadowShield:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202815)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.Summoner:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202816)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.Teleportation:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202817)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.Root:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202818)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.PoisonAttack:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202819)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.FreezingAttack:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202820)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.StunningAttack:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202821)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.ShadowRegeneration:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202830)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.WolfProtection:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(203589)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.Healing:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(120062)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.ManaLeak:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(202032)}";
					m_entryResistance = true;
					break;
				}
				case AIController.SpecialAbilities.Silence:
				{
					Text label = resistanceText;
					label.text += $"{separator}{GFLanguageManager.GetText(203043)}";
					m_entryResistance = true;
					break;
				}
				}
			}
		}
	}
}
