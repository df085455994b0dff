/*
 * Lure spot whose area is set through lureArea. Interacting while holding special_lure, and only
 * when that area's quest helper is at 1, uses up one lure, sets the helper to 2, turns off the
 * spot's interaction and starts SpawnLuredMonster. That coroutine shows enableMesh, enables the
 * actor named lureMonster and sets it on the player, points the camera at it and hides the mesh
 * again. Interacting with no lure, or with the helper at any other value, does nothing and keeps
 * the lure.
 */
using UnityEngine;
using System.Collections;

public class ch5_sw_lure_object : ObjectScript
{
    public LureArea lureArea;

    /// <summary>
    /// This actor name is used both to enable the monster and as the camera target, so it must
    /// match a scene actor.
    /// </summary>
    public string lureMonster = string.Empty;

    public GameObject enableMesh;

    public enum LureArea
    {
        PORCUPINE,
        CRAB,
        HOUND
    }

    public override void Start()
    {
        base.Start();
        // enableMesh must be assigned; it stays hidden until a lure is placed.
        enableMesh.SetActive(false);
    }

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        if (ScriptShadows.has_item("special_lure"))
        {
            switch (lureArea)
            {
                case LureArea.PORCUPINE:
                    // Helper value 1 allows placing the lure and 2 marks it as placed. A second
                    // interaction finds 2 and is ignored, as is one made before the helper reaches
                    // 1.
                    if (Script.quest.getQuestHelperState("ch5lurePorcupine") == 1)
                    {
                        ScriptShadows.remove_item("special_lure", 1);
                        Script.quest.setQuestHelperState("ch5lurePorcupine", 2);  
                        Game.DoCoroutine(SpawnLuredMonster());
                        Script.obj.makeInteractable(m_object, false);
                    }
                    break;

                case LureArea.CRAB:
                    if (Script.quest.getQuestHelperState("ch5lureCrab") == 1)
                    {
                        ScriptShadows.remove_item("special_lure", 1);
                        Script.quest.setQuestHelperState("ch5lureCrab", 2); 
                        Game.DoCoroutine(SpawnLuredMonster());
                        Script.obj.makeInteractable(m_object, false);
                    }
                    break;

                case LureArea.HOUND:
                    if (Script.quest.getQuestHelperState("ch5lureHound") == 1)
                    {
                        ScriptShadows.remove_item("special_lure", 1);
                        Script.quest.setQuestHelperState("ch5lureHound", 2);  
                        Game.DoCoroutine(SpawnLuredMonster());
                        Script.obj.makeInteractable(m_object, false); 
                    }
                    break;
            }
        }
    }

    private IEnumerator SpawnLuredMonster()
    {
        enableMesh.SetActive(true);

        string helperPlace = string.Empty;
        string monsterAggroFx = string.Empty;

        switch (lureArea)
        {
            case LureArea.PORCUPINE:
                helperPlace = "porcupine_lure_place_helper";
                monsterAggroFx = "porcupine_hunt_aggro_spawner";
                break;

            case LureArea.CRAB:
                helperPlace = "crab_lure_place_helper";
                monsterAggroFx = "crab_hunt_aggro_spawner";
                break;

            case LureArea.HOUND:
                helperPlace = "hound_lure_place_helper";
                monsterAggroFx = "hound_hunt_aggro_spawner";
                break;
        }


        // Timeline: the mesh shows at 0 s, the monster is enabled at 3 s, it attacks and the
        // camera moves at 3.2 s, and the mesh hides at 7.2 s.
        yield return new WaitForSeconds(3f);

        Transform place = Script.getHelper(helperPlace).transform;

        Script.actor.enableActor(true, lureMonster);

        yield return new WaitForSeconds(.2f);

        Script.actor.attackPlayer(lureMonster);

        Script.camera.cameraTransition(lureMonster, 0.5f, 2f, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(4f);

        enableMesh.SetActive(false);
    }
}
