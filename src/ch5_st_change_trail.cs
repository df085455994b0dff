/*
 * Three of these triggers each keep a list of the other two. The first time the player enters any
 * of them while "ch5_st_trail_choosen" is 1, the state moves to 2. One of the two other triggers,
 * picked at random, then has its trail shown and its navmesh obstacles switched off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ch5_st_change_trail : Trigger
{
    [Tooltip("trigger index allowed values: 0, 1, 2")]
    public int triggerIndex = -1;
    public Helper lavaTrail;
    public List<Helper> obstacles;
    List<ch5_st_change_trail> otherTriggers;
    
    public override void Awake()
    {
        base.Awake();
    }
    
    public override void Start()
    {
        base.Start();
        otherTriggers = new List<ch5_st_change_trail>();
        otherTriggers.Add(Game.Instance.GetHelper("ch5_st_change_trail_1").gameObject.GetComponent<ch5_st_change_trail>());
        otherTriggers.Add(Game.Instance.GetHelper("ch5_st_change_trail_2").gameObject.GetComponent<ch5_st_change_trail>());
        otherTriggers.Add(Game.Instance.GetHelper("ch5_st_change_trail_3").gameObject.GetComponent<ch5_st_change_trail>());
        if(triggerIndex == -1) return;
        // With triggerIndex 0, 1 or 2 the trigger removes itself from the list, leaving its two
        // siblings; at -1 all three stay.
        otherTriggers.RemoveAt(triggerIndex);
    }

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestHelperState("ch5_st_trail_choosen") == 1)
            {
                Script.quest.setQuestHelperState("ch5_st_trail_choosen", 2);
                // Unity's integer Random.Range excludes the maximum, so index is 0 or 1.
                int index = Random.Range(0,2);
                ch5_st_change_trail trg = otherTriggers[index];
                
                trg.lavaTrail.gameObject.SetActive(true);
                foreach(Helper h in trg.obstacles)
                {
                    UnityEngine.AI.NavMeshObstacle obs = h.gameObject.GetComponent<UnityEngine.AI.NavMeshObstacle>();
                    if(obs) obs.enabled = false;
                }
            }
        }
    }
}
