/*
 * Tracks a blue and a green generator that gate a passage. At Start it enables the named nav mesh
 * obstacle. Each generator death calls CheckBarriesOpen, which removes the obstacle and advances
 * the quest once both barriers are off.
 */
using UnityEngine;

public class barrier_generators_controller : MonoBehaviour {
    public barrier_generator blueGenerator;
    public barrier_generator greenGenerator;
    public bool setQuestWhenFinished = true;
    [ShowWhen("setQuestWhenFinished")]
    public string questName = "";
    [ShowWhen("setQuestWhenFinished")]
    public int questStateSet = 5;
    public string navMeshObstacleName = "";

    private void Start() {
        if (navMeshObstacleName != "") {
            Script.actor.setNavMeshObstacleEnabled(navMeshObstacleName, true);
        }
    }

    public void CheckBarriesOpen()
    {
        // Nothing happens unless both generators are assigned, both are off, and an obstacle name
        // is set.
        if (blueGenerator && greenGenerator && !blueGenerator.barrierOn && !greenGenerator.barrierOn && navMeshObstacleName != "")
        {

            Script.actor.setNavMeshObstacleEnabled(navMeshObstacleName, false);
            // The quest state is only ever raised. With questStateSet 5, a quest already at 7
            // stays at 7, while one at 2 becomes 5.
            if (setQuestWhenFinished && Script.quest.getQuestState (questName) < questStateSet) {
                Script.quest.setQuestState (questName, questStateSet);
            }
        }
    }

}
