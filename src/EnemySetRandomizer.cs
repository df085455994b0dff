/*
 * Picks one weapon loadout for an enemy from four candidate sets (one-handed, two-handed,
 * dual-wield, ranged), keeps only the chosen weapon renderers, and copies that set's skill set,
 * animator, speeds, sounds and AI values onto the PawnController and AIController on the same
 * object. Init first gathers every weapon renderer from all sets into one list. AssignRandom then
 * picks a set by random roll, from forceSet, or from state restored earlier, and
 * RandomizeSetAndOptimize destroys every renderer outside that set. The rolled indices and
 * off-hand flags can be packed into one uint and fed back through InitFromPackedConfig, which
 * marks the randomizer as loaded so stored indices are reused instead of rolled. Summoners not yet
 * summoned keep their weapons hidden until the summoning delegate fires, and the death delegate
 * unsubscribes both handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> Generates a random set of weapon to spawn on an enemy. </summary>
public class EnemySetRandomizer : MonoBehaviour {

  /// <summary>
  /// A set whose mainHand list is empty is rejected by GetRandomSet, so the random roll only ever
  /// lands on sets that have at least one main-hand weapon.
  /// </summary>
  public OneHandedSet oneHandedSet = new OneHandedSet();
  public TwoHandedSet twoHandedSet;
  public DualWieldSet dualWieldSet;
  public RangedSet rangeSet;

  /// <summary>
  /// RANDOM asks for a roll. On a fresh init any other value is used directly. On a loaded init
  /// RANDOM and NULL both fall back to the stored m_randomSetIndex.
  /// </summary>
  public Set forceSet = Set.RANDOM;

  /// <summary>
  /// Raw roll where 0 is one-handed, 1 dual-wield, 2 two-handed and 3 ranged. Only GetRandomSet and
  /// InitFromPackedConfig write it, and it fills the top byte of the packed config.
  /// </summary>
  private int m_randomSetIndex;
  /// <summary>
  /// Index into the chosen set's mainHand list. It is rolled only when not loaded, and
  /// GetPackedConfig stores it in one byte.
  /// </summary>
  private int m_weaponMainHandIndex;
  /// <summary>
  /// Index into the chosen set's offHand list. It is meaningful only when one of the two off-hand
  /// flags below is true.
  /// </summary>
  private int m_weaponOffHandIndex;

  /// <summary> Holds the renderers to all the possible weapons. </summary>
  private List<Renderer> m_AllWeapons = new List<Renderer>();

  /// <summary> Holds the renderers from the weapons that need to be removed. </summary>
  private List<Renderer> m_WeaponsToRemove = new List<Renderer>();

  /// <summary> The actor of this gameobject. </summary>
  private PawnController m_actor;

  /// <summary> The ai controller of this gameobject. </summary>
  private AIController m_AiController;

  /// <summary> The set that is chosen as randomly assigned. </summary>
  private Set m_currentSet;

  /// <summary> Determines if the randomly chosen set can be used. </summary>
  private bool m_canReturnState;

  /// <summary> Determines if the randomizer is Loaded from prior gamestate (or if the gamestate is new)</summary>
  private bool m_Loaded;

  /// <summary>
  /// True when the one-handed roll chose a shield. It is bit 0 of the packed config and keeps the
  /// chosen off-hand renderer from being destroyed.
  /// </summary>
  private bool m_oneHandShieldRandomTrue;

  /// <summary>
  /// True when the dual-wield roll chose an off-hand weapon. It is bit 1 of the packed config.
  /// </summary>
  private bool m_dualWieldOffHandRandomTrue;

  /// <summary> Enum of all the sets. </summary>
  public enum Set {
    /// <summary>
    /// These enum values do not match the indices GetRandomSet and GetSet use (there 1 is
    /// DUAL_WIELD and 2 is TWO_HANDED), so the stored index is translated through GetSet instead of
    /// being cast.
    /// </summary>
    ONE_HANDED,
    TWO_HANDED,
    DUAL_WIELD,
    RANGE,
    NULL,
    RANDOM
  };

  /// <summary>
  /// Lets Init run _DoAwake itself when InitFromPackedConfig is called before Unity's Awake.
  /// </summary>
  private bool m_awakeWasCalled;

  /// <summary>
  /// Makes Init run once, whichever of Start, _OnSummon or InitFromPackedConfig reaches it first.
  /// </summary>
  private bool m_wasInitialized;

  /// <summary> Use this for initialization. </summary>
  public void Awake() {
    _DoAwake();
  }

  /// <summary> Use this for initialization. </summary>
  public void Start() {
    // When loaded, InitFromPackedConfig has already called Init, so Start leaves it alone.
    if (!m_Loaded) {
      Init();
    }
  }

  public void OnEnable() {
    // Restores both subscriptions after a disable, and after _OnDeath removed them. Removing
    // before adding leaves exactly one handler attached.
    if (m_AiController) {
      // to prevent double subscription
      m_AiController.onSummoningDelegate -= _OnSummon;
      m_AiController.onSummoningDelegate += _OnSummon;

      m_AiController.onDeathDelegate -= _OnDeath;
      m_AiController.onDeathDelegate += _OnDeath;

    }
  }

  private void _DoAwake() {
    // The AIController is dereferenced below without a check, so it must be present on the same
    // GameObject.
    m_actor = GetComponent<PawnController>();
    m_AiController = GetComponent<AIController>();

    // to prevent double subscription
    m_AiController.onSummoningDelegate -= _OnSummon;
    m_AiController.onSummoningDelegate += _OnSummon;

    m_AiController.onDeathDelegate -= _OnDeath;
    m_AiController.onDeathDelegate += _OnDeath;

    m_awakeWasCalled = true;
  }

  /// <summary> Returns the current set. </summary>
  /// <returns> The current set to be used. </returns>
  private Set GetRandomSet() {
    // The switch below handles rolls 0 to 3, and any other value from RandomGenerator falls
    // through to the one-handed default.
    RandomGenerator r = new RandomGenerator();

    m_randomSetIndex = r.Range(0, 4);

    switch (m_randomSetIndex) {
      case 0:
        m_currentSet = Set.ONE_HANDED;

        if (oneHandedSet.mainHand.Count == 0) {
          m_canReturnState = false;
        }
        else {
          m_canReturnState = true;
        }

        break;
      case 1:
        m_currentSet = Set.DUAL_WIELD;

        if (dualWieldSet.mainHand.Count == 0) {
          m_canReturnState = false;
        }
        else {
          m_canReturnState = true;
        }

        break;
      case 2:
        m_currentSet = Set.TWO_HANDED;

        if (twoHandedSet.mainHand.Count == 0) {
          m_canReturnState = false;
        }
        else {
          m_canReturnState = true;
        }

        break;
      case 3:
        m_currentSet = Set.RANGE;

        if (rangeSet.mainHand.Count == 0) {
          m_canReturnState = false;
        }
        else {
          m_canReturnState = true;
        }

        break;
      default:
        m_currentSet = Set.ONE_HANDED;

        if (oneHandedSet.mainHand.Count == 0) {
          m_canReturnState = false;
        }
        else {
          m_canReturnState = true;
        }

        break;
    }

    // NULL tells AssignRandom that the rolled set has no main-hand weapons, so it must roll again.
    if (m_canReturnState) {
      return m_currentSet;
    }
    else {
      return Set.NULL;
    }
  }

  /// <summary> Returns a set depending on the argument. </summary>
  /// <param name="settt"> Determines the returned set. </param>
  /// <returns> The assigned set. </returns>
  private Set GetSet(int settt) {
    // Rebuilds m_currentSet from a stored roll on a loaded init, using the same 0 to 3 mapping as
    // GetRandomSet. Here the default is TWO_HANDED, whereas GetRandomSet's default is one-handed.
    // AssignRandom ignores the return value and relies on the m_currentSet side effect.
    switch (settt) {
      case 0:
        m_currentSet = Set.ONE_HANDED;

        break;
      case 1:
        m_currentSet = Set.DUAL_WIELD;

        break;
      case 2:
        m_currentSet = Set.TWO_HANDED;

        break;
      case 3:
        m_currentSet = Set.RANGE;

        break;
      default:
        m_currentSet = Set.TWO_HANDED;

        break;
    }

    return m_currentSet;
  }

  /// <summary> Assigns random weapons. </summary>
  private void AssignRandom() {
    if (!m_Loaded) {
      if (forceSet == Set.RANDOM) {

        // Repeats the roll until a set with main-hand entries comes up. At least one of the four
        // sets must have such entries or this loop does not exit.
        while (true) {
          Set set = GetRandomSet();

          if (set != Set.NULL) {
            // GetRandomSet stored the accepted set in m_currentSet, so passing it here equals
            // passing set.
            RandomizeSetAndOptimize(m_currentSet);

            break;
          }
        }
      }
      else {
        // The forced path skips the empty-set check. A forced NULL reaches the default branch of
        // RandomizeSetAndOptimize, which uses the two-handed weapons.
        m_currentSet = this.forceSet;
        RandomizeSetAndOptimize(m_currentSet);
      }
    }
    else {
      // On a loaded init a concrete forceSet overrides the stored roll; otherwise GetSet maps
      // m_randomSetIndex back to a set.
      if (forceSet != Set.RANDOM && forceSet != Set.NULL) {
        m_currentSet = this.forceSet;
      }
      else {
        GetSet(m_randomSetIndex);
      }

      RandomizeSetAndOptimize(m_currentSet);
    }

    // A summoner that is not itself summoned hides all kept weapons, and _OnSummon reveals them
    // later. Both gameObject and the renderer are toggled.
    if (m_AiController.summons && !m_AiController.isSummoned) {
      for (int i = 0; i < m_AllWeapons.Count; i++) {
        if (m_AllWeapons[i]) {
          m_AllWeapons[i].gameObject.SetActive(false);
          m_AllWeapons[i].enabled = false;
        }
      }
    }
    else {
      for (int i = 0; i < m_AllWeapons.Count; i++) {
        if (m_AllWeapons[i]) {
          m_AllWeapons[i].gameObject.SetActive(true);
          m_AllWeapons[i].enabled = true;
        }
      }
    }

    // UnityEngine.Random.Range with ints excludes the upper bound, so the index stays inside
    // randomHairColors. The color goes into the material's "_TintColorB" property.
    if (randomHairColors.Length > 0 && randomizeHairColor && referenceToHairColor) {
      int random = UnityEngine.Random.Range(0, randomHairColors.Length);
      referenceToHairColor.material.SetColor("_TintColorB", randomHairColors[random]);
    }
  }

  /// <summary> Assigns a set depending on the set param. </summary>
  /// <param name="currentSet"> The set to be assigned. </param>
  private void RandomizeSetAndOptimize(Set currentSet) {
    // Each branch applies the set's skill set and chooses the main-hand index unless loaded. It
    // decides the off-hand, destroys every other collected renderer, then copies the set's
    // animator, speeds and sound options to the actor.
    switch (currentSet) {
      case Set.ONE_HANDED:
        m_actor.ChangeSkillSet(oneHandedSet.skillSet);
        // Only the one-handed main-hand index comes from RandomGenerator; the other branches use
        // UnityEngine.Random.
        RandomGenerator r = new RandomGenerator();

        if (!m_Loaded) {
          m_weaponMainHandIndex = r.Range(0, oneHandedSet.mainHand.Count);
        }

        if (oneHandedSet.shieldEnabled) {
          if (!m_Loaded) {
            // The roll covers 0 to 100, and a roll at or below the chance gives a shield. For
            // example, a chance of 50 passes on 51 of 101 values. A shield also requires offHand
            // to be non-empty, and only then is the set's block chance copied to the AI.
            int randomChance = UnityEngine.Random.Range(0, 101);

            if (randomChance <= oneHandedSet.randomShieldChance && oneHandedSet.offHand.Count > 0) {
              m_oneHandShieldRandomTrue = true;
              m_weaponOffHandIndex = UnityEngine.Random.Range(0, oneHandedSet.offHand.Count);
              m_AiController.blockChance = oneHandedSet.blockChance;
            }
            else {
              m_oneHandShieldRandomTrue = false;
              m_AiController.blockChance = 0;
            }
          }
          else if (!m_oneHandShieldRandomTrue) {
            m_oneHandShieldRandomTrue = false;
            m_AiController.blockChance = 0;
          }
        }
        else {
          m_oneHandShieldRandomTrue = false;
          m_AiController.blockChance = 0;
        }

        // Each collected renderer other than the chosen main-hand weapon is destroyed, unless a
        // shield was rolled and it is the chosen off-hand renderer. Example: with [swordA, swordB,
        // shield], main index 1 and a shield at index 0, only swordA is destroyed. The else branch
        // copies element type and sound from the chosen main-hand entry.
        for (int i = 0; i < m_AllWeapons.Count; i++) {
          if (m_AllWeapons[i].gameObject &&
              oneHandedSet.mainHand[m_weaponMainHandIndex].weapon.gameObject &&
              m_AllWeapons[i] != null &&
              m_AllWeapons[i] != oneHandedSet.mainHand[m_weaponMainHandIndex].weapon) {
            if (!m_oneHandShieldRandomTrue) {
              if (m_AllWeapons[i].gameObject) {
                Destroy(m_AllWeapons[i].gameObject);
                m_WeaponsToRemove.Add(m_AllWeapons[i]);
              }
            }
            else {
              if (m_AllWeapons[i].gameObject && oneHandedSet.offHand[m_weaponOffHandIndex] && m_AllWeapons[i] != oneHandedSet.offHand[m_weaponOffHandIndex]) {
                Destroy(m_AllWeapons[i].gameObject);
                m_WeaponsToRemove.Add(m_AllWeapons[i]);
              }
            }
          }
          else {
            m_actor.elementTypeMainhand = oneHandedSet.mainHand[m_weaponMainHandIndex].elementType;

            if (oneHandedSet.mainHand[m_weaponMainHandIndex].attackSoundFx) {
              m_actor.attackSound = oneHandedSet.mainHand[m_weaponMainHandIndex].attackSoundFx;
            }
          }
        }

        m_actor.attackSoundOnFirePrepareEvent = this.oneHandedSet.attackSoundOnFirePrepareEvent;
        // Replaces the Animator's controller on the actor with the set's own controller.
        m_actor.GetComponent<Animator>().runtimeAnimatorController = oneHandedSet.specificAnimator;
        m_actor.moveAnimationSpeedFactor = oneHandedSet.moveAnimationSpeed;
        m_actor.patrolAnimationSpeedFactor = oneHandedSet.customPatrolAnimationSpeed;
        m_actor.bat = oneHandedSet.bat;

        break;
      case Set.TWO_HANDED:
        m_actor.ChangeSkillSet(twoHandedSet.skillSet);

        if (!m_Loaded) {
          m_weaponMainHandIndex = UnityEngine.Random.Range(0, twoHandedSet.mainHand.Count);
        }

        for (int i = 0; i < m_AllWeapons.Count; i++) {
          // No off-hand is kept in this branch, so any renderer other than the chosen main-hand
          // weapon is destroyed, including shields.
          if (m_AllWeapons[i] != twoHandedSet.mainHand[m_weaponMainHandIndex].weapon) {
            Destroy(m_AllWeapons[i].gameObject);
            m_WeaponsToRemove.Add(m_AllWeapons[i]);
          }
          else {
            m_actor.elementTypeMainhand = twoHandedSet.mainHand[m_weaponMainHandIndex].elementType;

            if (twoHandedSet.mainHand[m_weaponMainHandIndex].attackSoundFx) {
              m_actor.attackSound = twoHandedSet.mainHand[m_weaponMainHandIndex].attackSoundFx;
            }
          }
        }

        m_actor.attackSoundOnFirePrepareEvent = this.twoHandedSet.attackSoundOnFirePrepareEvent;
        m_actor.GetComponent<Animator>().runtimeAnimatorController = twoHandedSet.specificAnimator;
        m_actor.moveAnimationSpeedFactor = twoHandedSet.moveAnimationSpeed;
        m_actor.patrolAnimationSpeedFactor = twoHandedSet.customPatrolAnimationSpeed;
        // Only the one-handed branch with a shield gives a non-zero block chance, so the other
        // sets reset it.
        m_AiController.blockChance = 0;
        m_actor.bat = twoHandedSet.bat;

        break;
      case Set.DUAL_WIELD:
        m_actor.ChangeSkillSet(dualWieldSet.skillSet);

        if (!m_Loaded) {
          m_weaponMainHandIndex = UnityEngine.Random.Range(0, dualWieldSet.mainHand.Count);
        }

        if (dualWieldSet.offHandEnabled) {
          if (!m_Loaded) {
            int randomChance = UnityEngine.Random.Range(0, 101);

            // Same 0 to 100 roll as the shield. When loaded and the off-hand is enabled, the
            // stored flag and index are left unchanged.
            if (randomChance <= dualWieldSet.randomOffHandChance) {
              m_dualWieldOffHandRandomTrue = true;
              m_weaponOffHandIndex = UnityEngine.Random.Range(0, dualWieldSet.offHand.Count);
            }
            else {
              m_dualWieldOffHandRandomTrue = false;
            }
          }
        }
        else {
          m_dualWieldOffHandRandomTrue = false;
        }

        for (int i = 0; i < m_AllWeapons.Count; i++) {
          if (m_AllWeapons[i].gameObject &&
              dualWieldSet.mainHand[m_weaponMainHandIndex].weapon.gameObject &&
              m_AllWeapons[i] != dualWieldSet.mainHand[m_weaponMainHandIndex].weapon) {
            if (!m_dualWieldOffHandRandomTrue) {
              if (m_AllWeapons[i].gameObject) {
                Destroy(m_AllWeapons[i].gameObject);
                m_WeaponsToRemove.Add(m_AllWeapons[i]);
              }
            }
            else {
              // Dual-wield off-hands are WeaponRendererAndElementType entries, so the comparison
              // is made against their weapon renderer.
              if (m_AllWeapons[i].gameObject && dualWieldSet.offHand[m_weaponOffHandIndex].weapon && m_AllWeapons[i] != dualWieldSet.offHand[m_weaponOffHandIndex].weapon) {
                Destroy(m_AllWeapons[i].gameObject);
                m_WeaponsToRemove.Add(m_AllWeapons[i]);
              }
            }
          }
          else {
            m_actor.elementTypeMainhand = dualWieldSet.mainHand[m_weaponMainHandIndex].elementType;

            if (dualWieldSet.mainHand[m_weaponMainHandIndex].attackSoundFx) {
              m_actor.attackSound = dualWieldSet.mainHand[m_weaponMainHandIndex].attackSoundFx;
            }
          }
        }

        m_actor.attackSoundOnFirePrepareEvent = this.dualWieldSet.attackSoundOnFirePrepareEvent;
        m_actor.GetComponent<Animator>().runtimeAnimatorController = dualWieldSet.specificAnimator;
        m_actor.moveAnimationSpeedFactor = dualWieldSet.moveAnimationSpeed;
        m_actor.patrolAnimationSpeedFactor = dualWieldSet.customPatrolAnimationSpeed;
        m_AiController.blockChance = 0;
        m_actor.bat = dualWieldSet.bat;

        break;
      case Set.RANGE:
        m_actor.ChangeSkillSet(rangeSet.skillSet);

        if (!m_Loaded) {
          m_weaponMainHandIndex = UnityEngine.Random.Range(0, rangeSet.mainHand.Count);
        }

        for (int i = 0; i < m_AllWeapons.Count; i++) {
          // The ranged mainHand list holds renderers directly, so the comparison is made against
          // the entry itself. The element type comes from the set (below) rather than from the
          // weapon.
          if (m_AllWeapons[i] != rangeSet.mainHand[m_weaponMainHandIndex]) {
            m_WeaponsToRemove.Add(m_AllWeapons[i]);
            Destroy(m_AllWeapons[i].gameObject);
          }
        }

        if (rangeSet.attackSoundFX) {
          m_actor.attackSound = rangeSet.attackSoundFX;
        }

        m_actor.attackSoundOnFirePrepareEvent = this.rangeSet.attackSoundOnFirePrepareEvent;

        // The attack distance is written to the AIController, found from the actor, while the
        // projectile, ranged flag and range are written to the actor itself.
        m_actor.GetComponent<AIController>().attackDistance = rangeSet.attackDistance;

        m_actor.projectile = rangeSet.baseProjectile;
        m_actor.ranged = true;
        m_actor.rangerRange = rangeSet.rangedRange;

        m_actor.GetComponent<Animator>().runtimeAnimatorController = rangeSet.specificAnimator;
        m_actor.moveAnimationSpeedFactor = rangeSet.moveAnimationSpeed;
        m_actor.patrolAnimationSpeedFactor = rangeSet.customPatrolAnimationSpeed;
        m_AiController.blockChance = 0;
        m_actor.elementTypeMainhand = rangeSet.elementType;
        m_actor.bat = rangeSet.bat;

        // Only the ranged set overrides the AI's attack interval and retreat chances; the other
        // sets leave them as they were.
        m_AiController.attackInterval = rangeSet.attackInterval;
        m_AiController.retreatChance = rangeSet.retreatChance;
        m_AiController.retreatAfterAttackChance = rangeSet.retreatAfterAttackChance;

        break;
      default:
        // Reached only for NULL or RANDOM. It uses the two-handed weapons and rolls the main-hand
        // index even when loaded.
        m_actor.ChangeSkillSet(twoHandedSet.skillSet);
        m_weaponMainHandIndex = UnityEngine.Random.Range(0, twoHandedSet.mainHand.Count);

        for (int i = 0; i < m_AllWeapons.Count; i++) {
          if (m_AllWeapons[i] != twoHandedSet.mainHand[m_weaponMainHandIndex].weapon) {
            Destroy(m_AllWeapons[i].gameObject);
            m_WeaponsToRemove.Add(m_AllWeapons[i]);
          }
          else {
            m_actor.elementTypeMainhand = twoHandedSet.mainHand[m_weaponMainHandIndex].elementType;

            if (twoHandedSet.mainHand[m_weaponMainHandIndex].attackSoundFx) {
              m_actor.attackSound = twoHandedSet.mainHand[m_weaponMainHandIndex].attackSoundFx;
            }
          }
        }

        m_actor.attackSoundOnFirePrepareEvent = this.twoHandedSet.attackSoundOnFirePrepareEvent;
        m_actor.GetComponent<Animator>().runtimeAnimatorController = twoHandedSet.specificAnimator;
        m_actor.moveAnimationSpeedFactor = twoHandedSet.moveAnimationSpeed;
        m_actor.patrolAnimationSpeedFactor = twoHandedSet.customPatrolAnimationSpeed;
        m_AiController.blockChance = 0;
        m_actor.bat = twoHandedSet.bat;
        break;
    }

    // Parent bones and per-set cosmetic objects are handled after the weapons, using the same set
    // value.
    DisableOtherRenderers(currentSet);

    // Entries listed in m_WeaponsToRemove are taken out of m_AllWeapons and non-matching entries
    // are activated. The remaining entries are the ones AssignRandom and _OnSummon toggle
    // afterwards.
    for (int i = 0; i < m_AllWeapons.Count; i++) {
      for (int j = 0; j < m_WeaponsToRemove.Count; j++) {
        if (m_AllWeapons[i] == m_WeaponsToRemove[j]) {
          m_AllWeapons.Remove(m_WeaponsToRemove[j]);
        }
        else {
          m_AllWeapons[i].gameObject.SetActive(true);
        }
      }
    }

    for (int i = 0; i < m_WeaponsToRemove.Count; i++) {
      Destroy(m_WeaponsToRemove[i].gameObject);
    }

    // Cleared so that a later call starts with an empty removal list.
    m_WeaponsToRemove.Clear();
  }

  /// <summary>
  /// Collects each non-null weapon renderer from all sets in the order one-handed main, one-handed
  /// off, dual main, dual off, two-handed, ranged. The Contains check adds a renderer shared by two
  /// sets only once. RandomizeSetAndOptimize relies on this list to find what to destroy.
  /// </summary>
  private void FillAllWeaponsList() {
    if (oneHandedSet.mainHand.Count > 0) {
      for (int i = 0; i < oneHandedSet.mainHand.Count; i++) {
        if (oneHandedSet.mainHand[i].weapon && !m_AllWeapons.Contains(oneHandedSet.mainHand[i].weapon)) {
          m_AllWeapons.Add(oneHandedSet.mainHand[i].weapon);
        }
      }
    }

    if (oneHandedSet.offHand.Count > 0) {
      for (int i = 0; i < oneHandedSet.offHand.Count; i++) {
        if (oneHandedSet.offHand[i] && !m_AllWeapons.Contains(oneHandedSet.offHand[i])) {
          m_AllWeapons.Add(oneHandedSet.offHand[i]);
        }
      }
    }

    if (dualWieldSet.mainHand.Count > 0) {
      for (int i = 0; i < dualWieldSet.mainHand.Count; i++) {
        if (dualWieldSet.mainHand[i].weapon && !m_AllWeapons.Contains(dualWieldSet.mainHand[i].weapon)) {
          m_AllWeapons.Add(dualWieldSet.mainHand[i].weapon);
        }
      }
    }

    if (dualWieldSet.offHand.Count > 0) {
      for (int i = 0; i < dualWieldSet.offHand.Count; i++) {
        if (dualWieldSet.offHand[i].weapon && !m_AllWeapons.Contains(dualWieldSet.offHand[i].weapon)) {
          m_AllWeapons.Add(dualWieldSet.offHand[i].weapon);
        }
      }
    }

    if (twoHandedSet.mainHand.Count > 0) {
      for (int i = 0; i < twoHandedSet.mainHand.Count; i++) {
        if (twoHandedSet.mainHand[i].weapon && !m_AllWeapons.Contains(twoHandedSet.mainHand[i].weapon)) {
          m_AllWeapons.Add(twoHandedSet.mainHand[i].weapon);
        }
      }
    }

    if (rangeSet.mainHand.Count > 0) {
      for (int i = 0; i < rangeSet.mainHand.Count; i++) {
        if (rangeSet.mainHand[i] && !m_AllWeapons.Contains(rangeSet.mainHand[i])) {
          m_AllWeapons.Add(rangeSet.mainHand[i]);
        }
      }
    }
  }

  private void SetObjectActiveSafe(GameObject obj, bool active) {
    if (obj != null) {
      obj.SetActive(active);
    }
  }

  /// <summary>
  /// Activates only the chosen set's parent bone; dual-wield has separate main-hand and off-hand
  /// bones. For NULL or RANDOM every bone is switched off.
  /// </summary>
  private void DisableOtherRenderers(Set currentSet) {
    if (oneHandedSet != null) {
      SetObjectActiveSafe(oneHandedSet.parentBone, (currentSet == Set.ONE_HANDED));
    }

    if (twoHandedSet != null) {
      SetObjectActiveSafe(twoHandedSet.parentBone, (currentSet == Set.TWO_HANDED));
    }

    if (dualWieldSet != null) {
      SetObjectActiveSafe(dualWieldSet.parentBoneMainhand, (currentSet == Set.DUAL_WIELD));
      SetObjectActiveSafe(dualWieldSet.parentBoneOffhand, (currentSet == Set.DUAL_WIELD));
    }

    if (rangeSet != null) {
      SetObjectActiveSafe(rangeSet.parentBone, (currentSet == Set.RANGE));
    }

    switch (currentSet) {
      case Set.ONE_HANDED:
        for (int i = 0; i < oneHandedSet.objectsToDestroy.Count; i++) {
          int random = UnityEngine.Random.Range(0, 101);

          // Each entry gets its own 0 to 100 roll, so a chance of 100 always removes the object
          // and a chance of 30 does so on 31 of 101 rolls. Destroy on a Renderer removes only that
          // component, not its GameObject.
          if (random <= oneHandedSet.objectsToDestroy[i].chanceToDisable && oneHandedSet.objectsToDestroy[i].objectToDestroy) {
            Destroy(oneHandedSet.objectsToDestroy[i].objectToDestroy);
          }
        }

        break;
      case Set.TWO_HANDED:
        for (int i = 0; i < twoHandedSet.objectsToDestroy.Count; i++) {
          int random = UnityEngine.Random.Range(0, 101);

          if (random <= twoHandedSet.objectsToDestroy[i].chanceToDisable && twoHandedSet.objectsToDestroy[i].objectToDestroy) {
            Destroy(twoHandedSet.objectsToDestroy[i].objectToDestroy);
          }
        }

        break;
      case Set.DUAL_WIELD:
        for (int i = 0; i < dualWieldSet.objectsToDestroy.Count; i++) {
          int random = UnityEngine.Random.Range(0, 101);

          if (random <= dualWieldSet.objectsToDestroy[i].chanceToDisable && dualWieldSet.objectsToDestroy[i].objectToDestroy) {
            Destroy(dualWieldSet.objectsToDestroy[i].objectToDestroy);
          }
        }

        break;
      case Set.RANGE:
        for (int i = 0; i < rangeSet.objectsToDestroy.Count; i++) {
          int random = UnityEngine.Random.Range(0, 101);

          if (random <= rangeSet.objectsToDestroy[i].chanceToDisable && rangeSet.objectsToDestroy[i].objectToDestroy) {
            Destroy(rangeSet.objectsToDestroy[i].objectToDestroy);
          }
        }

        break;
      case Set.NULL:
        break;
      case Set.RANDOM:
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Init runs here if the summon arrives before Start or before a packed config. Afterwards every
  /// remaining weapon is shown, undoing the hiding done in AssignRandom.
  /// </summary>
  private void _OnSummon() {
    if (!m_wasInitialized) {
      Init();
    }

    for (int i = 0; i < m_AllWeapons.Count; i++) {
      if (m_AllWeapons[i]) {
        m_AllWeapons[i].gameObject.SetActive(true);
        m_AllWeapons[i].enabled = true;
      }
    }
  }

  /// <summary>
  /// After death neither handler fires until OnEnable subscribes them again.
  /// </summary>
  private void _OnDeath() {
    // unsubscribe from the ai controller
    m_AiController.onSummoningDelegate -= _OnSummon;
    m_AiController.onDeathDelegate -= _OnDeath;
  }

  /// <summary>
  /// The order matters: _DoAwake provides the controllers, the lists are emptied, and
  /// FillAllWeaponsList must run before AssignRandom because RandomizeSetAndOptimize walks
  /// m_AllWeapons.
  /// </summary>
  private void Init() {
    if (m_wasInitialized) {
      return;
    }
    m_wasInitialized = true;

    if (!m_awakeWasCalled) {
      _DoAwake();
    }

    m_AllWeapons.Clear();
    m_WeaponsToRemove.Clear();

    FillAllWeaponsList();

    AssignRandom();
  }

  /// <summary>
  /// The layout is bits 24 to 31 for the set roll, 16 to 23 for the main-hand index, 8 to 15 for
  /// the off-hand index and 0 to 7 for the flags. Example: roll 2, main 1, off 0 and a shield packs
  /// to 0x02010001. The values are shifted without masking, so each must fit in one byte to unpack
  /// unchanged.
  /// </summary>
  public uint GetPackedConfig() {
    uint packedConfig = 0;

    byte bits = 0;
    if (m_oneHandShieldRandomTrue) bits |= 1 << 0;
    if (m_dualWieldOffHandRandomTrue) bits |= 1 << 1;

    packedConfig = (uint)(m_randomSetIndex << 24 | m_weaponMainHandIndex << 16 | m_weaponOffHandIndex << 8 | bits);
    return packedConfig;
  }

  /// <summary>
  /// This must run before Init has run for this object; otherwise Init's guard returns and the
  /// restored indices are not applied. m_Loaded is set before Init so the rolls are skipped.
  /// </summary>
  public void InitFromPackedConfig(uint packed) {
    // Each field is shifted down and masked to one byte, mirroring GetPackedConfig.
    m_randomSetIndex = (int)(packed >> 24) & 0xFF;
    m_weaponMainHandIndex = (int)((packed >> 16) & 0xFF);
    m_weaponOffHandIndex = (int)((packed >> 8) & 0xFF);
    byte bits = (byte)((packed) & 0xFF);
    m_oneHandShieldRandomTrue = (bits & 1) != 0;
    m_dualWieldOffHandRandomTrue = (bits & 2) != 0;

    m_Loaded = true;
    Init();
  }

  #region Inspector Stuff
  /// <summary>
  /// Read only by AssignRandom, which tints referenceToHairColor when this is true and at least one
  /// color is listed.
  /// </summary>
  public bool randomizeHairColor;
  [ShowWhenAttribute("randomizeHairColor")]
  public Color[] randomHairColors;
  [ShowWhenAttribute("randomizeHairColor")]
  public Renderer referenceToHairColor;

  #endregion
}

/// <summary>
/// Inspector data for the one-handed loadout, read by RandomizeSetAndOptimize and
/// DisableOtherRenderers.
/// </summary>
[Serializable]
public sealed class OneHandedSet {

  public RuntimeAnimatorController specificAnimator;

  public RPGActor.SkillSet skillSet;

  public GameObject parentBone;

  public bool attackSoundOnFirePrepareEvent;

  public float moveAnimationSpeed = 1f;

  public float customPatrolAnimationSpeed = 0.5f;

  public float bat = 1f;

  /// <summary>
  /// Copied to the AIController only when a shield is rolled; otherwise block chance is zero.
  /// </summary>
  [Range(0, 100)]
  public int blockChance = 30;

  public List<WeaponRendererAndElementType> mainHand = new List<WeaponRendererAndElementType>();

  public bool shieldEnabled = true;

  /// <summary>
  /// Compared with a 0 to 100 roll, and the roll passes when it is at or below this value.
  /// </summary>
  public int randomShieldChance = 50;

  /// <summary>
  /// Plain renderers, unlike the dual-wield off-hands, and used only when shieldEnabled is set.
  /// </summary>
  public List<Renderer> offHand = new List<Renderer>();

  public List<DestroyRenderersWithChance> objectsToDestroy = new List<DestroyRenderersWithChance>();

}

/// <summary>
/// Inspector data for the two-handed loadout. Having no off-hand, every other collected renderer is
/// destroyed when this set is chosen.
/// </summary>
[Serializable]
public sealed class TwoHandedSet {

  public RuntimeAnimatorController specificAnimator;

  public RPGActor.SkillSet skillSet;

  public bool attackSoundOnFirePrepareEvent;

  public GameObject parentBone;

  public float moveAnimationSpeed = 1f;

  public float customPatrolAnimationSpeed = 0.5f;

  public float bat = 1f;

  public List<WeaponRendererAndElementType> mainHand = new List<WeaponRendererAndElementType>();

  public List<DestroyRenderersWithChance> objectsToDestroy = new List<DestroyRenderersWithChance>();
}

/// <summary>
/// Inspector data for the dual-wield loadout. The two parent bones are toggled together.
/// </summary>
[Serializable]
public sealed class DualWieldSet {

  public RuntimeAnimatorController specificAnimator;

  public RPGActor.SkillSet skillSet;

  public GameObject parentBoneMainhand;

  public GameObject parentBoneOffhand;

  public bool attackSoundOnFirePrepareEvent;

  public float moveAnimationSpeed = 1f;

  public float customPatrolAnimationSpeed = 0.5f;

  public float bat = 1f;

  public List<WeaponRendererAndElementType> mainHand = new List<WeaponRendererAndElementType>();

  public bool offHandEnabled = true;

  /// <summary>
  /// Compared with a 0 to 100 roll when offHandEnabled is set.
  /// </summary>
  public int randomOffHandChance = 50;

  public List<WeaponRendererAndElementType> offHand = new List<WeaponRendererAndElementType>();

  public List<DestroyRenderersWithChance> objectsToDestroy = new List<DestroyRenderersWithChance>();
}

/// <summary>
/// Inspector data for the ranged loadout. The sound and element type are set per set, not per
/// weapon.
/// </summary>
[Serializable]
public sealed class RangedSet {

  public RuntimeAnimatorController specificAnimator;

  public RPGActor.SkillSet skillSet;

  public GameObject parentBone;

  public List<Renderer> mainHand = new List<Renderer>();

  public FX attackSoundFX = null;

  public Projectile baseProjectile = null;
  public RPGActor.ElementType elementType = RPGActor.ElementType.Pierce;

  /// <summary>
  /// Copied to the AIController only when the ranged set is chosen.
  /// </summary>
  public int retreatChance;
  public int retreatAfterAttackChance;

  public bool attackSoundOnFirePrepareEvent;

  public float moveAnimationSpeed = 1f;

  public float customPatrolAnimationSpeed = 0.5f;

  public float bat = 1f;

  /// <summary>
  /// attackInterval and attackDistance go to the AIController, and rangedRange goes to the actor's
  /// rangerRange.
  /// </summary>
  public float attackInterval = 2.0f;
  public float attackDistance = 6;
  public float rangedRange = 6;

  public List<DestroyRenderersWithChance> objectsToDestroy = new List<DestroyRenderersWithChance>();
}

/// <summary>
/// Pairs a weapon renderer with the sound and element type copied to the actor when that weapon is
/// chosen as main hand.
/// </summary>
[Serializable]
public sealed class WeaponRendererAndElementType {

  public Renderer weapon;
  public FX attackSoundFx = null;
  public RPGActor.ElementType elementType = RPGActor.ElementType.Pierce;
}

/// <summary>
/// An entry rolled by DisableOtherRenderers: the renderer is destroyed when the roll is at or below
/// chanceToDisable, and null entries are skipped.
/// </summary>
[Serializable]
public sealed class DestroyRenderersWithChance {

  public Renderer objectToDestroy = null;

  [Range(0, 100)]
  public int chanceToDisable = 100;
}
