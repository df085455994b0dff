/*
 * Holds project-wide shared declarations used by other components. These include enums for
 * severity, platforms, damage sources, tutorial messages and RFX4 shader property names. It also
 * declares small serializable structs that pair related inspector values, such as an effect type
 * with its prefab or a transform with an FX. The interfaces for DLC platforms, quad-tree objects,
 * save storage and tick-driven updates are declared here too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values are ordered from Verbose = 0 to Error = 4, so severities can be compared numerically.
/// </summary>
public enum MessageSeverity
{
    Verbose,
    Debug,
    Information,
    Warning,
    Error
}

[System.Serializable]
public struct ActorDiretionToPlayer
{
    public Actor _actor;
    public Vector3 screenPos;
    public float distance;
}

/// <summary>
/// These are bit flags that can be combined. All is PC | PS4 | XboxOne, which is 1 + 2 + 4 = 7, and
/// None is 0.
/// </summary>
[Flags]
public enum Platforms
{
    None = 0,
    PC = 1 << 0,
    PS4 = 1 << 1,
    XboxOne = 1 << 2,
    All = PC | PS4 | XboxOne
}

public interface IDLCPlatform
{
    void Initialize();
    /// <summary>
    /// The id is passed as a plain object, so each implementation decides which key type it
    /// accepts.
    /// </summary>
    bool IsDLCAvailable(System.Object id);
}

/// <summary>
/// Wraps a FX GameObject.
/// </summary>
[System.Serializable]
public struct RandomEffectsContainer
{
    public RandomEffectsManager.AdditionalEffectType effectType;
    public GameObject effect;
}

public interface IQuadTreeObject
{
    /// <summary>
    /// Implementers report the 2D area they occupy as a Rect.
    /// </summary>
    Rect GetRect();
};

[System.Serializable]
public struct ItemEffect
{
    public RPGEffect effect;
    public ItemEffectType type;
    public bool primary;

    public enum ItemEffectType
    {
        Passive,            //An effect that is always applied (e.g. max health bonus)
        Active,             //An effect that applies to self when a trigger occurs
        ToTarget,           // An effect that is applied to target or around / direction to target
    };
};

/// <summary>
/// Wraps a rune (or gem?) GameObject.
/// </summary>
[System.Serializable]
public struct RuneContainer
{
    public Gem.GemType runeType;
    public GameObject rune;
}

[System.Serializable]
public struct HitEffectDamageTypeHelper
{
    public FX hitFX;
    public RPGActor.ElementType elementType;
}

[System.Serializable]
public struct TransformFx
{
    public Transform transform;
    public FX fx;
    public bool attach;
}

/// <summary>
/// The member names match shader property names letter for letter, so they can be turned into
/// property strings with ToString.
/// </summary>
public enum RFX4_ShaderProperties
{
    _TintColor,
    _Cutoff,
    _Color,
    _EmissionColor,
    _MaskPow,
    _Cutout,
    _Speed,
    _BumpAmt
}

/// <summary>
/// These are texture slot names, again matching the shader property strings.
/// </summary>
public enum RFX4_TextureShaderProperties
{
    _MainTex,
    _DistortTex,
    _Mask,
    _Cutout,
    _CutoutTex,
    _Bump,
    _BumpTex,
    _EmissionTex
}

/// <summary>
/// Handlers receive the new language as a string.
/// </summary>
public delegate void ChangeLanguageEventHandler(string language);

[System.Serializable]
public struct ItemEntitiesMaterials
{
    public string modelName;
    public Material material;
}

[System.Serializable]
public struct AudioContainer
{
    public GuiAudio.SFX sfxClipType;
    public List<AudioClip> audioClips;
    /// <summary>
    /// priority and volume are stored per clip group. secondaryAudioSource, described by its
    /// tooltip, forces the secondary channel.
    /// </summary>
    public int priority;
    public float volume;
    [Tooltip("If checked then it will play on secondary channel regardless of priamry channel status")]
    public bool secondaryAudioSource;
}
/// <summary>
/// None is explicitly 0. The remaining values follow as 1 to 4 in declaration order.
/// </summary>
public enum DamageSource
{
    None = 0,
    Attack,
    RPGEffect,
    Ranged,
    ReturnDamage,
}
[Serializable]
public struct AttachFx
{
    public RPGSkill.AttachType attach;
    public FX fx;
    public bool stay;
}
/// <summary>
/// These are constant string keys for characters, and each one ends in "_meta".
/// </summary>
public static class CharacterUniqueName
{
    public const string EVIA = "evia_meta";
    public const string DEVOURER = "devourer_meta";
    public const string CARISSA = "carissa_meta";
    public const string ISHKAI = "ishkai_meta";
    public const string IRONCLAD = "ironclad_meta";
    public const string JASKER = "jasker_meta";
    public const string KALIG = "kalig_meta";
    public const string ZAAR = "zaar_meta";
    public const string WASP = "wasp_meta";
    public const string WOOD_ELEMENTAL = "woodman_meta";
    public const string SHADOWHAND = "shadowhand_meta";
    public const string DRACONITE = "draconite_meta";
    public const string RAT = "rat_meta";
    public const string FALON = "falon_meta";
    public const string DARIUS = "darius_meta";
    public const string SEBEKAN = "sebekan_meta";
    public const string NECROMANCER = "necromancer_meta";
    public const string CHROMATONGOLEM = "chromaton_meta";
}

public enum TutorialMessageType
{
    None,
    Ress_onLowHP,
    Basics,
    Basics_evia,
    Basics_jasker,
    Basics_kalig,
    Realms,
    Tactics,
    Targeting,
    Bossfight,
    Soulstone,
    Cenotaph,
    Enchant,
    Ress_onDeath,
    Realms_save
}

/// <summary>
/// Delete, Exists, Search and Store return nothing. Completion is instead reported by the
/// IsSavingDone, IsLoadingDone and IsDeletingDone queries. Initialize, Update and Destroy bracket
/// the lifetime of the storage backend.
/// </summary>
public interface ISerialization
{
    void Initialize();
    void Update();
    void Destroy();

    void Delete(string saveName);
    void Exists(string saveName);
    void Search(string searchPattern);
    void Store(string saveName, byte[] finalData, SaveDetails details);
    bool IsSavingDone();
    bool Load(string saveName);
    bool IsLoadingDone();
    bool IsStorageObtained();
    bool IsOwnedByUser();
    bool IsDeletingDone();
    void Wipe();
}

public interface IUpdateable
{
    /// <summary>
    /// Tick and LateTick split each update into a main pass and a later pass.
    /// </summary>
    void Tick();
    void LateTick();
}
