/*
 * Holds one gift-tree node: its skills in tier order, stat values, flags, display texts and links
 * to child nodes. skillLevel counts learned tiers, so tier index i is the last learned one when i
 * + 1 == skillLevel and the next one to learn when i == skillLevel. The tree position selects one
 * of eight shared three-entry required-level tables. The Condition methods compare the player's
 * level and skill points against a tier and return a state code. ChildConnected wraps a link to
 * another node, and GiftBase pairs a skill id with a slot position.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GiftNode : ScriptableObject
{
    //Static data
    public static Dictionary<int, int> skillLevelCosts = new Dictionary<int, int>()
    {
        {1, 100},
        {2, 200},
        {3, 500},
        {4, 1000},
        {5, 1600},
        {6, 2200},
        {7, 3000},
        {8, 3700},
        {9, 4500},
        {10, 5400},
        {11, 6300},
        {12, 7300},
        {13, 8300},
        {14, 9300},
        {15, 10500},
        {16, 11600},
        {17, 12800},
        {18, 14000},
        {19, 15300},
        {20, 16500},
        {21, 18000},
        {22, 19000},
        {23, 20000},
        {24, 22000},
        {25, 23500},
        {26, 25000},
        {27, 26500},
        {28, 28000},
        {29, 29000},
        {30, 31000}
    };

    /// <summary>
    /// Required player level for each of the three tiers of a node at Active_1, indexed by tier;
    /// skillRequiredLevel returns these shared arrays themselves, so writing into one changes it
    /// for every node at that position.
    /// </summary>
    public static int[] skill1LvlReq = new int[] { 1, 3, 10 };

    public static int[] skill2LvlReq = new int[] { 2, 5, 13 };

    public static int[] skill3LvlReq = new int[] { 2, 7, 16 };

    public static int[] skill4LvlReq = new int[] { 3, 10, 18 };

    public static int[] skill5LvlReq = new int[] { 5, 13, 20 };

    public static int[] skill6LvlReq = new int[] { 7, 16, 24 };

    public static int[] skill7LvlReq = new int[] { 10, 18, 25 };

    public static int[] skill8LvlReq = new int[] { 13, 20, 27 };

    //Data
    public int id;
    public int skillId;

    public int abilityStr;
    public int abilityAgi;
    public int abilityWil;
    public int abilityEnd;


    public bool learned = false;
    /// <summary>
    /// unlocked starts true; GuiGift sets it to true when a parent node is learned and to false
    /// when that parent is reset.
    /// </summary>
    public bool unlocked = true;
    public GuiGift.TreePosition slotChild;
    public float animationSpeed;
    public TranslatableText displayName;
    public TranslatableText displayDescription;
    public TranslatableText displayGoldDescritption;

    /// <summary>
    /// Back-reference to the slot showing this node, set by GuiGift.SetGiftNode; the lock and
    /// unlock code reaches other slots through it.
    /// </summary>
    public GuiGift owner;
    public List<RPGSkill> skills = new List<RPGSkill>();
    public List<String> skillsNames = new List<String>();
    public List<GiftNode> childs = new List<GiftNode>();
    public List<ChildConnected> childConnects = new List<ChildConnected>();
    
    /// <summary>
    /// Only the first three active positions map to a slot; every other position, the passive ones
    /// included, gives None.
    /// </summary>
    public RPGSkillHelper.SlotPosition TreePositionToSlotPosition()
    {
        switch (this.slotChild)
        {
            case GuiGift.TreePosition.Active_1:
                return RPGSkillHelper.SlotPosition.Slot1;
            case GuiGift.TreePosition.Active_2:
                return RPGSkillHelper.SlotPosition.Slot2;
            case GuiGift.TreePosition.Active_3:
                return RPGSkillHelper.SlotPosition.Slot3;
            default:
                return RPGSkillHelper.SlotPosition.None;
        }
    }
    //Childs Properties
    public int skillLevel { get; set; }

    /// <summary>
    /// Returns 1 for the last learned tier. For the next tier it returns 2 when the player has at
    /// least index + 1 skill points and 0 otherwise, and any other index gives 2. With skillLevel 1
    /// and index 1, two points give 2 and one point gives 0.
    /// </summary>
    public int ConditionSkillPoint(int index)
    {
        if (index + 1 == skillLevel)
        {
            return 1;
        }
        else if (index == skillLevel)
        {
            if (Game.player.skillPoints >= index + 1)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 2;
        }
    }

    public bool ConditionGiftLearnedBool(int index)
    {
        return index + 1 == skillLevel ? true : false;
    }

    public int ConditionGiftLearned(int index)
    {
        return Convert.ToInt32(ConditionGiftLearnedBool(index));
    }

    /// <summary>
    /// Same codes as ConditionSkillPoint but tested against the tier's required level: 1 or 0 for
    /// the last learned tier, 2 or 0 for the next one, 2 for the rest; an index past the three
    /// table entries throws when it hits either case.
    /// </summary>
    public int ConditionRequiredLevel(int index)
    {
        if (index + 1 == skillLevel)
        {
            if (Game.player.level >= skillRequiredLevel[index])
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if (index == skillLevel)
        {
            if (Game.player.level >= skillRequiredLevel[index])
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 2;
        }
    }
    /// <summary>
    /// Positions without their own table (None and the passive ones) fall through to the Active_8
    /// table.
    /// </summary>
    public int[] skillRequiredLevel
    {
        get
        {
            switch (slotChild)
            {
                case GuiGift.TreePosition.Active_1:
                    {
                        return skill1LvlReq;
                    }
                case GuiGift.TreePosition.Active_2:
                    {
                        return skill2LvlReq;
                    }
                case GuiGift.TreePosition.Active_3:
                    {
                        return skill3LvlReq;
                    }
                case GuiGift.TreePosition.Active_4:
                    {
                        return skill4LvlReq;
                    }
                case GuiGift.TreePosition.Active_5:
                    {
                        return skill5LvlReq;
                    }
                case GuiGift.TreePosition.Active_6:
                    {
                        return skill6LvlReq;
                    }
                case GuiGift.TreePosition.Active_7:
                    {
                        return skill7LvlReq;
                    }
                case GuiGift.TreePosition.Active_8:
                    {
                        return skill8LvlReq;
                    }
                default:
                    {
                        return skill8LvlReq;
                    }
            }
        }
    }
}

public class ChildConnected
{
    public GiftNode node;

    public ChildConnected(GiftNode node)
    {
        this.node = node;
    }
}

[Serializable]
public class GiftBase
{
    public int idSkill;

    public RPGSkillHelper.SlotPosition slotPosition;

    public GiftBase(int idSkill, RPGSkillHelper.SlotPosition slotPos)
    {
        this.idSkill = idSkill;
        this.slotPosition = slotPos;
    }

    public GiftBase(int idSkill)
    {
        this.idSkill = idSkill;
        this.slotPosition = RPGSkillHelper.SlotPosition.None;
    }
}
