/*
 * PlayFx previews the FX that ActorFxChecker assigned to this button. It removes the children of
 * "trash" and every active Wreck and Decal in the scene, raises the sound, decal and other play
 * chances to 100, then spawns the effect under "trash".
 */
using UnityEngine;

public sealed class ActorFxCheckerButton : MonoBehaviour
{

    [HideInInspector]
    public FX fx;
	
	public void PlayFx()
    {
        foreach (Transform t in GameObject.Find("trash").transform)
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }

        Wreck[] FoundWrecks = FindObjectsOfType(typeof(Wreck)) as Wreck[];
        Decal[] FoundDecals = FindObjectsOfType(typeof(Decal)) as Decal[];

        foreach (Wreck w in FoundWrecks)
        {
            if (w != null)
            {
                Destroy(w.gameObject);
            }
        }

        foreach (Decal d in FoundDecals)
        {
            if (d != null)
            {
                Destroy(d.gameObject);
            }
        }

        FX temp = fx;
        temp.chancePlaySound = 100;
        temp.chancePlayDecals = 100;
        temp.chancePlayOthers = 100;

        FX.Spawn(temp, GameObject.Find("trash").transform, true, true);
    }
}
