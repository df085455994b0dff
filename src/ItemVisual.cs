/*
 * Plain data types for temporary item visual effects. ItemSettings describes a skill's name,
 * duration, material, effect and trail; ItemVisualIsSkillActive tracks one active effect on an
 * item slot with a cooldown, plus fields holding the previous material, effects and trail.
 * TrailSettings groups a trail's material and colour with frame, granularity and rate values
 * hidden from the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemVisualIsSkillActive {
    public float cooldown;
    public Item.Slot itemSlot;
    public ItemSettings itemSettings = null;
    public Material oldMaterial = null;
    public List<SlotFx> oldFxItem = new List<SlotFx>();
    public TrailSettings oldTrailSettings = null;

    public ItemVisualIsSkillActive( Item.Slot itemSlot, float cooldown, ItemSettings itemSettings) {
        this.itemSlot = itemSlot;
        this.cooldown = cooldown;
        this.itemSettings = itemSettings;
    }
}

[System.Serializable]
public class ItemSettings {
    public string nameSkill;
    public float duration;
    public Material itemMaterial;
    public SlotFx itemFx;
    public TrailSettings itemTrailSettings;
    public bool useAutomaticAttach = true;
}

[System.Serializable]
public class TrailSettings {
    public bool useTrailSettings = false;
    public Material trailMyMaterial;
    [HideInInspector] public int trailMaxFrame = 8;
    [HideInInspector] public int trailGranularity = 60;
    [HideInInspector] public float trailFps = 60;
    public Color trailMyColor = Color.white;

    public TrailSettings (Color trailMyColor, Material trailMyMaterial) {
        this.trailMyMaterial = trailMyMaterial;
        this.trailMyColor = trailMyColor;
    }
}
