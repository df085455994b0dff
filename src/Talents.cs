/*
 * Before the first scene loads, instantiates the TalentsRegister prefab from Resources as a
 * persistent object. Its Talents component registers itself in Awake, so the static GetTalents can
 * hand out its talent list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Talents : MonoBehaviour
{
    static Talents _instance = null;

    public List<TalentRPGSkill> talents = new List<TalentRPGSkill>();

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void AutoCreate()
    {
        // Load and instanciate 
        GameObject talentPrefab = Resources.Load<GameObject>("TalentsRegister");
        if (talentPrefab != null)
        {
            // Instantiate it
            GameObject talents = (GameObject)GameObject.Instantiate(talentPrefab);

            // Make it universal (DDOL)
            GameObject.DontDestroyOnLoad(talents);

            // Edit the name
            talents.name = "TalentsRegister";
        }
    }

    void Awake()
    {
        // Only the first instance registers; later ones keep running but are never returned by
        // GetTalents.
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static List<TalentRPGSkill> GetTalents()
    {
        // Null until some instance has run Awake, for example when the prefab is absent from
        // Resources.
        if (_instance != null)
        {
            return _instance.talents;
        }
        return null;
    }
}
