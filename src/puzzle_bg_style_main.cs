/*
 * Drives a puzzle of three rings: small, medium and big. Each ring sits in one of four positions,
 * 0 to 3. A Choice method turns one ring and turns its neighbour or neighbours the other way. It
 * then locks further choices and starts CheckNavmeshObstacle. After a delay, that coroutine
 * reopens choices and marks the puzzle solved when all rings reach the walkable position for the
 * puzzle id. Positions are kept in one State per puzzle id, copied to quest helper states and
 * written to saves as text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class puzzle_bg_style_main : ObjectScript
{
    /// <summary>
    /// Each value is used as an index into allStates, whose size is the number of members, so
    /// values run from 0 with no gaps.
    /// </summary>
    public enum PuzzleId
    {
        ch1_bg = 0,
        ch4_it4 = 1,
    }

    [HideInInspector]
    public ObjectAnimator smallAnimator;

    [HideInInspector]
    public ObjectAnimator mediumAnimator;

    [HideInInspector]
    public ObjectAnimator bigAnimator;

    [HideInInspector]
    public UnityEngine.AI.NavMeshObstacle[] smallObstacles;

    [HideInInspector]
    public UnityEngine.AI.NavMeshObstacle[] mediumObstacles;

    [HideInInspector]
    public UnityEngine.AI.NavMeshObstacle[] bigObstacles;

    [HideInInspector]
    public mouse_raycast_object smallCircle;

    [HideInInspector]
    public mouse_raycast_object mediumCircle;

    [HideInInspector]
    public mouse_raycast_object bigCircle;

    [SerializeField]
    private State m_chachedState = null;

    private const int  WALKABLE_1   = 0;
    /// <summary>
    /// Seconds that a choice stays locked before the solve check runs and choices reopen.
    /// </summary>
    private const float CHECK_PATH_DELAY = 1.2f;

    /// <summary>
    /// Set by each Choice method and cleared only by UnlockSelection, so further choices are
    /// ignored until CheckNavmeshObstacle finishes its wait.
    /// </summary>
    private bool lockedSelection = false;
    #region Params

    /// <summary>
    /// Parents for the rotate effects: inner goes with the small ring, middle with medium and outer
    /// with big.
    /// </summary>
    public const string INNER_OBJECT_PARENT  = "Puzzle_03_object";
    public const string MIDDLE_OBJECT_PARENT = "Puzzle_02_object";
    public const string OUTER_OBJECT_PARENT  = "Puzzle_01_object";

    private PuzzleId m_puzzleId = 0;

    [SerializeField]
    private List<State> allStates = new List<State>();

    [SerializeField]
    private class State
    {
        /// <summary>
        /// Ring positions, which the rotate methods keep in the range 0 to 3.
        /// </summary>
        public int small  = 0;
        public int medium = 0;
        public int big    = 0;

        public State() {}
    }
    #endregion

    #region Public API
    /// <summary>
    /// Call this before the rotate, Reset or obstacle methods, which use the arrays and animators
    /// filled here. Clearing the cache makes the state property pick the entry for the new puzzle
    /// id.
    /// </summary>
    public void Init(PuzzleId puzzleId)
    {
        m_puzzleId   = puzzleId;
        m_chachedState = null;
        // Each array holds four obstacles, with the index equal to the ring position, so the Set
        // obstacle methods can open the slot that matches the state.
        smallObstacles = new UnityEngine.AI.NavMeshObstacle[4];
        mediumObstacles = new UnityEngine.AI.NavMeshObstacle[4];
        bigObstacles = new UnityEngine.AI.NavMeshObstacle[4];

        // load helpers objects
        UnityEngine.AI.NavMeshObstacle small_0_comp  = Script.getHelper("puzzle_navmesh_obstacle_small_0").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle small_1_comp  = Script.getHelper("puzzle_navmesh_obstacle_small_1").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle small_2_comp  = Script.getHelper("puzzle_navmesh_obstacle_small_2").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle small_3_comp  = Script.getHelper("puzzle_navmesh_obstacle_small_3").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        smallObstacles[0]   = small_0_comp;
        smallObstacles[1]   = small_1_comp;
        smallObstacles[2]   = small_2_comp;
        smallObstacles[3]   = small_3_comp;

        UnityEngine.AI.NavMeshObstacle medium_0_comp = Script.getHelper("puzzle_navmesh_obstacle_medium_0").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle medium_1_comp = Script.getHelper("puzzle_navmesh_obstacle_medium_1").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle medium_2_comp = Script.getHelper("puzzle_navmesh_obstacle_medium_2").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle medium_3_comp = Script.getHelper("puzzle_navmesh_obstacle_medium_3").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        mediumObstacles[0]  = medium_0_comp;
        mediumObstacles[1]  = medium_1_comp;
        mediumObstacles[2]  = medium_2_comp;
        mediumObstacles[3]  = medium_3_comp;

        UnityEngine.AI.NavMeshObstacle big_0_comp    = Script.getHelper("puzzle_navmesh_obstacle_big_0").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle big_1_comp    = Script.getHelper("puzzle_navmesh_obstacle_big_1").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle big_2_comp    = Script.getHelper("puzzle_navmesh_obstacle_big_2").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        UnityEngine.AI.NavMeshObstacle big_3_comp    = Script.getHelper("puzzle_navmesh_obstacle_big_3").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        bigObstacles[0]     = big_0_comp;
        bigObstacles[1]     = big_1_comp;
        bigObstacles[2]     = big_2_comp;
        bigObstacles[3]     = big_3_comp;

        // The rotate and reset methods play clips on these animators by names built from the
        // current position, such as 2c or reset_2.
        smallAnimator = Script.getHelper("puzzle_small_ring").GetComponent<ObjectAnimator>();
        mediumAnimator = Script.getHelper("puzzle_medium_ring").GetComponent<ObjectAnimator>();
        bigAnimator = Script.getHelper("puzzle_big_ring").GetComponent<ObjectAnimator>();
        smallCircle  = Script.getHelper("puzzle_circle_small").GetComponent<mouse_raycast_object>();
        mediumCircle = Script.getHelper("puzzle_circle_medium").GetComponent<mouse_raycast_object>();
        bigCircle    = Script.getHelper("puzzle_circle_big").GetComponent<mouse_raycast_object>();
    }

    /// <summary>
    /// Turns every ring back to 0, choosing each reset clip from the ring's current position. A
    /// ring at position 2 gets the 2s rotate effect and the others get the plain one. If all rings
    /// are already at 0, nothing is played or written. lockedSelection is not changed.
    /// </summary>
    public void Reset()
    {
        if (state.small == 0 && state.medium == 0 && state.big == 0)
            return;

        smallAnimator.PlayAnimation(string.Format("reset_{0}", state.small), true);
        if (state.small == 2)
            Script.fx.spawnFX("fx_puzzle_rotate_2s", INNER_OBJECT_PARENT, true);
        else
            Script.fx.spawnFX("fx_puzzle_rotate", INNER_OBJECT_PARENT, true);

        mediumAnimator.PlayAnimation(string.Format("reset_{0}", state.medium), true);
        if (state.medium == 2)
            Script.fx.spawnFX("fx_puzzle_rotate_2s", MIDDLE_OBJECT_PARENT, true);
        else
            Script.fx.spawnFX("fx_puzzle_rotate", MIDDLE_OBJECT_PARENT, true);

        bigAnimator.PlayAnimation(string.Format("reset_{0}", state.big), true);
        if (state.big == 2)
            Script.fx.spawnFX("fx_puzzle_rotate_2s", OUTER_OBJECT_PARENT, true);
        else
            Script.fx.spawnFX("fx_puzzle_rotate", OUTER_OBJECT_PARENT, true);

        state.small = 0;
        state.medium = 0;
        state.big = 0;

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_a"), state.small);
        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_b"), state.medium);
        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_c"), state.big);

        SetSmallObstacle(0);
        SetMediumObstacle(0);
        SetBigObstacle(0);
    }

    public static void End()
    {  
        Script.dialogue.endDialogue(true);
    }

    /// <summary>
    /// The small ring turns one way and the medium ring the other. The medium choices move both the
    /// small and big rings. For example, from 0,0,0, ChoiceMediumClockwise gives small 3, medium 1,
    /// big 3.
    /// </summary>
    public void ChoiceSmallClockwise()
    {
        if (lockedSelection == false)
        {
            lockedSelection = true;
            SmallClockwise();
            MediumCounterClockwise();
            Game.DoCoroutine(CheckNavmeshObstacle(CHECK_PATH_DELAY));
        }
    }

    public void ChoiceSmallCounterClockwise()
    {
        if (lockedSelection == false)
        {
            lockedSelection = true;
            SmallCounterClockwise();
            MediumClockwise();
            Game.DoCoroutine(CheckNavmeshObstacle(CHECK_PATH_DELAY));
        }
    }

    public void ChoiceMediumClockwise()
    {
        if (lockedSelection == false)
        {
            lockedSelection = true;
            MediumClockwise();
            SmallCounterClockwise();
            BigCounterClockwise();
            Game.DoCoroutine(CheckNavmeshObstacle(CHECK_PATH_DELAY));
        }
    }

    public void ChoiceMediumCounterClockwise()
    {
        if (lockedSelection == false)
        {
            lockedSelection = true;
            MediumCounterClockwise();
            SmallClockwise();
            BigClockwise();
            Game.DoCoroutine(CheckNavmeshObstacle(CHECK_PATH_DELAY));
        }
    }

    public void ChoiceBigClockwise()
    {
        if (lockedSelection == false)
        {
            lockedSelection = true;
            BigClockwise();
            MediumCounterClockwise();
            Game.DoCoroutine(CheckNavmeshObstacle(CHECK_PATH_DELAY));
        }
    }

    public void ChoiceBigCounterClockwise()
    {
        if (lockedSelection == false)
        {
            lockedSelection = true;
            BigCounterClockwise();
            MediumClockwise();
            Game.DoCoroutine(CheckNavmeshObstacle(CHECK_PATH_DELAY));
        }
    }

    /// <summary>
    /// The clip is chosen from the position before the turn, then the position advances and wraps.
    /// From 3, clip 3c plays and the state becomes (3+1)%4 = 0. The obstacles and helper state
    /// puzzle_st_a then follow the new position.
    /// </summary>
    public void SmallClockwise()
    {
        string animToPlay = string.Format("{0}c", state.small);
        smallAnimator.PlayAnimation(animToPlay, true);
        Script.fx.spawnFX("fx_puzzle_rotate", INNER_OBJECT_PARENT, true);

        state.small ++;
        state.small = state.small % 4;

        SetSmallObstacle(state.small);

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_a"), state.small);
    }

    /// <summary>
    /// Mirror of SmallClockwise: from 0, clip 0cc plays and the position wraps from -1 to 3.
    /// </summary>
    public void SmallCounterClockwise()
    {
        string animToPlay = string.Format("{0}cc", state.small);
        smallAnimator.PlayAnimation(animToPlay, true);
        Script.fx.spawnFX("fx_puzzle_rotate", INNER_OBJECT_PARENT, true);

        state.small --;
        if (state.small < 0)
            state.small = 3;

        SetSmallObstacle(state.small);

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_a"), state.small);
    }

    /// <summary>
    /// Same pattern as the small ring, applied to the medium ring and written to puzzle_st_b.
    /// </summary>
    public void MediumClockwise()
    {
        string animToPlay = string.Format("{0}c", state.medium);
        mediumAnimator.PlayAnimation(animToPlay, true);
        Script.fx.spawnFX("fx_puzzle_rotate", MIDDLE_OBJECT_PARENT, true);

        state.medium ++;
        state.medium = state.medium % 4;

        SetMediumObstacle(state.medium);

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_b"), state.medium);
    }

    public void MediumCounterClockwise()
    {
        string animToPlay = string.Format("{0}cc", state.medium);
        mediumAnimator.PlayAnimation(animToPlay, true);
        Script.fx.spawnFX("fx_puzzle_rotate", MIDDLE_OBJECT_PARENT, true);

        state.medium --;
        if (state.medium < 0)
            state.medium = 3;

        SetMediumObstacle(state.medium);

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_b"), state.medium);
    }

    /// <summary>
    /// Same pattern again for the big ring, written to puzzle_st_c.
    /// </summary>
    public void BigClockwise()
    {
        string animToPlay = string.Format("{0}c", state.big);
        bigAnimator.PlayAnimation(animToPlay, true);
        Script.fx.spawnFX("fx_puzzle_rotate", OUTER_OBJECT_PARENT, true);

        state.big ++;
        state.big = state.big % 4;

        SetBigObstacle(state.big);

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_c"), state.big);
    }

    public void BigCounterClockwise()
    {
        string animToPlay = string.Format("{0}cc", state.big);
        bigAnimator.PlayAnimation(animToPlay, true);
        Script.fx.spawnFX("fx_puzzle_rotate", OUTER_OBJECT_PARENT, true);

        state.big --;
        if (state.big < 0)
            state.big = 3;

        SetBigObstacle(state.big);

        Script.quest.setQuestHelperState(IdPrefix("puzzle_st_c"), state.big);
    }

    public void UnlockSelection()
    {
        lockedSelection = false;
    }

    #endregion

    #region Obstacles

    /// <summary>
    /// Enables all four obstacles, then disables the one at the ring's position, so only that slot
    /// stops blocking the NavMesh. position must be 0 to 3, which the rotate methods and Reset
    /// ensure.
    /// </summary>
    private void SetSmallObstacle(int position)
    {
        for (int i = 0; i < 4; i++)
        {
            smallObstacles[i].enabled = true;
        }

        smallObstacles[position].enabled = false;
    }

    private void SetMediumObstacle(int position)
    {
        for (int i = 0; i < 4; i++)
        {
            mediumObstacles[i].enabled = true;
        }

        mediumObstacles[position].enabled = false;
    }

    private void SetBigObstacle(int position)
    {
        for (int i = 0; i < 4; i++)
        {
            bigObstacles[i].enabled = true;
        }

        bigObstacles[position].enabled = false;
    }

    #endregion

    /// <summary>
    /// Waits, reopens choices, then tests for the solved layout: all three positions equal
    /// GetWalkableById. For ch1_bg that layout is 1,1,1. The solve counts only if the quest helper
    /// flag reads 1. Setting the flag to 2 makes the resolution run once, even if the rings stay
    /// aligned.
    /// </summary>
    public IEnumerator CheckNavmeshObstacle(float delay)
    {
        yield return new WaitForSeconds(delay);
        UnlockSelection();

        int walkable = GetWalkableById();
        if (state.small == walkable && state.medium == walkable && state.big == walkable)
        {
            switch (m_puzzleId)
            {
                case PuzzleId.ch1_bg:
                    if (Script.quest.getQuestHelperState("bg_budha_puzzle_done") == 1)
                    {
                        Game.DoCoroutine(puzzleResolved(0f));
                        Script.quest.setQuestHelperState("bg_budha_puzzle_done", 2);
                    }
                    break;
                case PuzzleId.ch4_it4:
                    if (Script.quest.getQuestHelperState("ch4_it4_budha_puzzle_done") == 1)
                    {
                        Game.DoCoroutine(puzzleResolved(0f));
                        Script.quest.setQuestHelperState("ch4_it4_budha_puzzle_done", 2);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Static, so it touches no puzzle state. After the delay it spawns the completion effect and
    /// calls disable_puzzle_screen. The callers here pass 0.
    /// </summary>
    public static IEnumerator puzzleResolved(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.fx.spawnFX("fx_quest_completed", "fx_quest_completed", false);
        ScriptShadows.disable_puzzle_screen(true);
    }

    #region Custom Serialization
    /// <summary>
    /// The first time the list is empty, creates one empty State per enum member (two here). It
    /// then caches the entry for m_puzzleId in m_chachedState.
    /// </summary>
    private State state
    {
        get
        {
            if (m_chachedState == null)
            {
                if (allStates.Count == 0)
                {
                    int enumArrSize = System.Enum.GetValues(typeof(PuzzleId)).Length;
                    Utils.Resize(allStates, enumArrSize);
                    for (int i = 0; i < allStates.Count; i++)
                    {
                        allStates[i] = new State();
                    }
                }
                m_chachedState = allStates[(int)m_puzzleId];
            }
            return m_chachedState;
        }
    }

    /// <summary>
    /// ch1_bg keeps key names bare, while ch4_it4 prefixes them. For example, puzzle_st_b becomes
    /// ch4_it4_puzzle_st_b, so the two puzzles keep separate quest helper states.
    /// </summary>
    private string IdPrefix(string str)
    {
        string prefix = string.Empty;
        switch (m_puzzleId)
        {
            case PuzzleId.ch1_bg:
                break;
            case PuzzleId.ch4_it4:
                prefix = "ch4_it4_";
                break;
        }
        return prefix + str;
    }

    /// <summary>
    /// Target position shared by all three rings: 1 for ch1_bg, 3 for ch4_it4 and 0 for any other
    /// value.
    /// </summary>
    private int GetWalkableById()
    {
        switch (m_puzzleId)
        {
            case PuzzleId.ch1_bg:
                return 1;
            case PuzzleId.ch4_it4:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// After the serialized fields, each State is stored as small_medium_big text under
    /// bg_allStates_ plus its index, with the count under bg_allStates_count. For example,
    /// positions 1, 0, 3 are stored as 1_0_3.
    /// </summary>
    public override bool Serialize(ref SaveList data)
    {
        SerializationStorage st = new SerializationStorage();
        st.serializeFields(this);
        st.set("bg_allStates_count", allStates.Count);
        for (int i = 0; i < allStates.Count; i++)
        {
            string str = string.Format("{0}_{1}_{2}", allStates[i].small, allStates[i].medium, allStates[i].big);
            st.set("bg_allStates_" + i, str);
        }
        return Serialization.Serialize(st, ref data);
    }

    /// <summary>
    /// Returns false only when the storage cannot be read. A save without bg_allStates_count leaves
    /// the states as they are.
    /// </summary>
    public override bool Deserialize(ref SaveList data)
    {
        SerializationStorage st;
        if ((st = Serialization.Deserialize<SerializationStorage>(ref data)) != null)
        {
            st.deserializeFields(this);

            if (st.contains("bg_allStates_count"))
            {
                int count = st.get<int>("bg_allStates_count");
                if (allStates.Count == 0)
                {
                    int enumArrSize = System.Enum.GetValues(typeof(PuzzleId)).Length;
                    Utils.Resize(allStates, enumArrSize);
                    for (int i = 0; i < allStates.Count; i++)
                    {
                        allStates[i] = new State();
                    }
                }

                // Values are written into the existing State objects, so a reference already held
                // in m_chachedState sees the loaded positions. Entries that are missing or have
                // fewer than three parts are skipped.
                for (int i = 0; i < count; i++)
                {
                    if (st.contains("bg_allStates_" + i))
                    {
                        var str = st.get<string>("bg_allStates_" + i);
                        var arr = str.Split('_');
                        if (arr.Length > 2)
                        {
                            allStates[i].small  = int.Parse(arr[0]);
                            allStates[i].medium = int.Parse(arr[1]);
                            allStates[i].big    = int.Parse(arr[2]);
                        }
                    }
                }
            }

            return true;
        }
        return false;
    }
    #endregion

    public override void OnHit(float damage) {}
	public override void OnDeath() {}
	public override void OnInteract() {}
}
