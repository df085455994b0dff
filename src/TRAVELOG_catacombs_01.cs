/*
 * Inspector-only data: a target point and a list of scene actors, each with a spawn delay, spawn
 * animation index, animation time and speed.
 */
using UnityEngine;
using UnityEngine.Events;

public class TRAVELOG_catacombs_01 : MonoBehaviour
{

    [SerializeField] SceneActor[]   actors;
    [SerializeField] GameObject     targetPoint;
}

[System.Serializable]
class SceneActor
{
    public AIController     sceneActor;
    public float            timeDelayToSpawn;
    public float            animationTime;
    public int              spawnAnimationIndex;
    public float            animationSpeed = 1f;
    
}
