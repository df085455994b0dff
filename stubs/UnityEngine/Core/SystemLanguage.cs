// Stand-in of the Unity engine: SystemLanguage (the values the game names, with the engine's numbers).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        Czech = 7,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Polish = 27,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
