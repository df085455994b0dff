/*
 * Looks up RPG effects by effect type and maps item rarities to numbers used during item
 * generation. GetRpgEffect scans the inspector list for the first entry of the requested type that
 * has an effect object and returns its RPGEffect component. RandomItemRarity turns a drop rarity
 * and a roll into an item rarity. The other two methods turn an item rarity into a loop count and
 * a filled-rune count.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class RandomEffectsManager : MonoBehaviour {
    public enum AdditionalEffectType {
        Weapon, Armor, Others,
        Heal01, Heal02, Heal03, Heal04, Heal05,
    };

    public List<RandomEffectsContainer> randomEffects = new List<RandomEffectsContainer>();

    public RPGEffect GetRpgEffect(AdditionalEffectType additionEffect) {
        RPGEffect rpgEffect = null;

        // Entries of the matching type without an effect object are skipped, so a later entry of
        // the same type can still be used; the result is null if none is found.
        foreach (RandomEffectsContainer randomEffect in randomEffects) {
            if (randomEffect.effectType == additionEffect) {
                if (randomEffect.effect == null)
                    continue;

                rpgEffect = randomEffect.effect.GetComponent<RPGEffect>();
                break;
            }
        }

        return rpgEffect;
    }

    private void Start() {}
    private void Update() {}

    /// <summary>
    /// randomValue is treated as a roll from 1 to 20. Rolls outside that range, and any drop rarity
    /// without a case, keep the COMMON default. Example: DropRarity.MAGIC with a roll of 13 falls
    /// in 13–19 and gives MAGIC.
    /// </summary>
    public IItem.ItemRarity RandomItemRarity(IItem.DropRarity dropRarity, int randomValue) {
        IItem.ItemRarity returnValue = IItem.ItemRarity.COMMON;

        switch (dropRarity) {
            case IItem.DropRarity.COMMON: // Common
                if (randomValue >= 1 && randomValue <= 15) {
                    returnValue = IItem.ItemRarity.COMMON;
                }

                if (randomValue >= 16 && randomValue <= 20) {
                    returnValue = IItem.ItemRarity.MAGIC;
                }
                break;

            case IItem.DropRarity.MAGIC: // Magic
                if (randomValue >= 1 && randomValue <= 12) {
                    returnValue = IItem.ItemRarity.COMMON;
                }

                if (randomValue >= 13 && randomValue <= 19) {
                    returnValue = IItem.ItemRarity.MAGIC;
                }

                // Only the top roll of 20 lifts a magic drop to RARE.
                if (randomValue == 20) {
                    returnValue = IItem.ItemRarity.RARE;
                }
                break;

            case IItem.DropRarity.RARE: // Rare
                if (randomValue >= 1 && randomValue <= 7) {
                    returnValue = IItem.ItemRarity.COMMON;
                }

                if (randomValue >= 8 && randomValue <= 15) {
                    returnValue = IItem.ItemRarity.MAGIC;
                }

                if (randomValue >= 16 && randomValue <= 20) {
                    returnValue = IItem.ItemRarity.RARE;
                }
                break;

            // A unique drop never yields a UNIQUE item here: 16 of the 20 roll values give MAGIC
            // and the rest give RARE. An out-of-range roll still falls back to COMMON.
            case IItem.DropRarity.UNIQUE: //unique
                if (randomValue >= 1 && randomValue <= 16) {
                    returnValue = IItem.ItemRarity.MAGIC;
                }

                if (randomValue >= 17 && randomValue <= 20) {
                    returnValue = IItem.ItemRarity.RARE;
                }
                break;

            // Any roll from 1 to 20 gives UNIQUE; a roll outside that range leaves COMMON.
            case IItem.DropRarity.QUEST: // quest = always unique
                if (randomValue >= 1 && randomValue <= 20) {
                    returnValue = IItem.ItemRarity.UNIQUE;
                }
                break;

            // The NONE case and the single-rarity loot cases that follow ignore the roll and
            // return a fixed rarity.
            case IItem.DropRarity.NONE: // shop específic
                returnValue = IItem.ItemRarity.COMMON;
                break;

            case IItem.DropRarity.LOOTCOMMON: // loot
                returnValue = IItem.ItemRarity.COMMON;
                break;
            case IItem.DropRarity.LOOTMAGIC: // loot
                returnValue = IItem.ItemRarity.MAGIC;
                break;
            case IItem.DropRarity.LOOTRARE: // loot
                returnValue = IItem.ItemRarity.RARE;
                break;
            case IItem.DropRarity.LOOTUNIQUE: // loot
                returnValue = IItem.ItemRarity.UNIQUE;
                break;

            // Mixed loot cases: rolls 1–15 give the lower rarity and 16–20 the higher one.
            case IItem.DropRarity.LOOTMAGICRARE: // loot
                if (randomValue >= 1 && randomValue <= 15) {
                    returnValue = IItem.ItemRarity.MAGIC;
                }
                if (randomValue >= 16 && randomValue <= 20) {
                    returnValue = IItem.ItemRarity.RARE;
                }
                break;

            case IItem.DropRarity.LOOTRAREUNIQUE: // loot
                if (randomValue >= 1 && randomValue <= 15) {
                    returnValue = IItem.ItemRarity.RARE;
                }
                if (randomValue >= 16 && randomValue <= 20) {
                    returnValue = IItem.ItemRarity.UNIQUE;
                }
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// The count grows by one per rarity step: COMMON 0, MAGIC 1, RARE 2, UNIQUE 3. ARTEFACT also
    /// gives 3, and any other value gives 0.
    /// </summary>
    public int CountRandomLoop(IItem.ItemRarity itemRarity) {
        int loopCount = 0;

        switch (itemRarity) {
            case IItem.ItemRarity.COMMON:
                loopCount = 0;
                break;
            case IItem.ItemRarity.MAGIC:
				loopCount = 1;
                break;
            case IItem.ItemRarity.RARE:
				loopCount = 2;
                break;
            case IItem.ItemRarity.UNIQUE:
				loopCount = 3;
                break;
            case IItem.ItemRarity.ARTEFACT:
                loopCount = 3;
                break;
        }

        return loopCount;
    }

    /// <summary>
    /// Uses the same 0–3 scale as CountRandomLoop, except that ARTEFACT has no case and so gets 0
    /// filled runes.
    /// </summary>
    public int GetNumFilledRunes(IItem.ItemRarity itemRarity) {
        int numFilledRunes = 0;

        switch (itemRarity) {
        case IItem.ItemRarity.COMMON:
            numFilledRunes = 0;
            break;
        case IItem.ItemRarity.MAGIC:
            numFilledRunes = 1;
            break;
        case IItem.ItemRarity.RARE:
            numFilledRunes = 2;
            break;
        case IItem.ItemRarity.UNIQUE:
            numFilledRunes = 3;
            break;
        }

        return numFilledRunes;
    }
}
