/*
 * When k or p is pressed, activates the configured groups of objects one after another; r reloads
 * the active scene.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using LorvoZa.ImageEffects;
using UnityEngine.SceneManagement;

public class TRAVELOG_thole_10 : MonoBehaviour
{
    [SerializeField] ThingToActivate[] thingsToActivate;

    void Update()
    {
        if(Input.GetKeyDown("k") || Input.GetKeyDown("p"))
        {
            StartCoroutine(Activate());
        }

        if (Input.GetKeyDown("r"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    void ActivateObject(ThingToActivate thing)
    {

    }

    IEnumerator Activate()
    {
        // Delays add up. Each group waits its activateAfter after the previous group finishes, and
        // each object then waits a further 0–0.1 s. Groups with activateAfter 1 and 2 of three
        // objects each start at about 1 s and 3.15 s. Each key press starts another independent
        // run.
        for(int i = 0; i < thingsToActivate.Length; i++)
        {
            yield return new WaitForSeconds(thingsToActivate[i].activateAfter);
            for (int j = 0; j < thingsToActivate[i].objToActivate.Length; j++)
            {
                yield return new WaitForSeconds(Random.Range(0f, 0.1f));
                thingsToActivate[i].objToActivate[j].SetActive(true);
            }
        }
        

    }
}

[System.Serializable]
class ThingToActivate
{
    public float        activateAfter;
    public GameObject[] objToActivate;
}
