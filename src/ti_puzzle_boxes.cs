/*
 * Holds the layout of the box puzzle: three box animators placed into four slots. On start, helper
 * state 1 gives the opening layout with slot 1 empty. Any other state rebuilds each slot from its
 * "ti_puzzle_boxes_position_N" state, where a value of 0 or more picks that entry of allBoxes and
 * a negative value leaves the slot empty. After a push, UpdateQuestsStates marks the puzzle as
 * moved and swaps the stored states of the two slots, so a reload restores the moved layout.
 */
using UnityEngine;

public class ti_puzzle_boxes : MonoBehaviour
{
    public ObjectAnimator[] allBoxes = new ObjectAnimator[3]{ null, null, null };
    [HideInInspector]
    public ObjectAnimator[] boxes = new ObjectAnimator[4] { null, null, null, null };
    [HideInInspector]
    public int emptyPositionIndex = 2;
    public float angleTreshold = 30.0f;

    private bool[] positionsEmpty = new bool[4]{ false, false, false, false };

    private void Start()
    {
        int questState = Script.quest.getQuestHelperState("ti_puzzle_boxes");
        if (questState == 1)
        {
            this.boxes[0] = allBoxes[0];
            this.boxes[1] = null;
            this.boxes[2] = allBoxes[1];
            this.boxes[3] = allBoxes[2];
        }
        else
        {
            int positionQuestState0 = Script.quest.getQuestHelperState("ti_puzzle_boxes_position_0");
            int positionQuestState1 = Script.quest.getQuestHelperState("ti_puzzle_boxes_position_1");
            int positionQuestState2 = Script.quest.getQuestHelperState("ti_puzzle_boxes_position_2");
            int positionQuestState3 = Script.quest.getQuestHelperState("ti_puzzle_boxes_position_3");

            // Example: a position_2 state of 1 puts allBoxes[1] into slot 2, and -1 leaves it
            // null.
            this.boxes[0] = (positionQuestState0 >= 0) ? allBoxes[positionQuestState0] : null;
            this.boxes[1] = (positionQuestState1 >= 0) ? allBoxes[positionQuestState1] : null;
            this.boxes[2] = (positionQuestState2 >= 0) ? allBoxes[positionQuestState2] : null;
            this.boxes[3] = (positionQuestState3 >= 0) ? allBoxes[positionQuestState3] : null;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    public ObjectAnimator getBox(int index)
    {
        // Indices outside the four slots return null instead of throwing.
        if (index < 0 || index >= boxes.Length)
        {
            return null;
        }

        return boxes[index];
    }

    public void UpdateQuestsStates(int source, int target)
    {
        Script.quest.setQuestHelperState("ti_puzzle_boxes", 2);

        string positionQuestName0 = string.Format("ti_puzzle_boxes_position_{0}", source);
        string positionQuestName1 = string.Format("ti_puzzle_boxes_position_{0}", target);

        int positionQuestState0 = Script.quest.getQuestHelperState(positionQuestName0);
        int positionQuestState1 = Script.quest.getQuestHelperState(positionQuestName1);

        // Example: a box at slot 0 (state 0) pushed to empty slot 1 (state -1) leaves slot 0 at -1
        // and slot 1 at 0.
        Script.quest.setQuestHelperState(positionQuestName0, positionQuestState1);
        Script.quest.setQuestHelperState(positionQuestName1, positionQuestState0);
    }
}
