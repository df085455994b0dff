/*
 * Moves a NavMeshAgent to the clicked point. A left click raycasts from the main camera, moves one
 * shared marker to the hit, gets a point list from PortalManager and restarts a coroutine that
 * walks the agent along it.
 */
using UnityEngine;
using System.Collections;
using NavMeshExtension;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class AgentController : MonoBehaviour
{
    public GameObject pointer;
    /// <summary>
    /// Static, so every AgentController shares one marker; only the first Start creates it.
    /// </summary>
    static GameObject pointerObj;
    
    NavMeshAgent agent;
    Vector3[] path;

    // Use this for initialization
    void Start()
    {
        if (!pointerObj)
            pointerObj = Instantiate(pointer, transform.position, Quaternion.identity);

        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                pointerObj.transform.position = hit.point;
                path = NavMeshExtension.PortalManager.GetPath(transform.position, pointerObj.transform.position);
                // Cancels any walk in progress so the new click replaces the old route.
                StopAllCoroutines();
                StartCoroutine(GoToDestination());
            }
        }
    }

    IEnumerator GoToDestination()
    {
        // Reads the path in pairs: warp onto path[i], advance i, walk to path[i]. Four points give
        // warp 0, walk to 1, warp 2, walk to 3.
        for (int i = 0; i < path.Length; i++)
        {
            agent.Warp(path[i]);
            i++;
            agent.SetDestination(path[i]);

            yield return new WaitForEndOfFrame();

            while (agent.pathPending)
            {
                yield return null;
            }

            float remain = agent.remainingDistance;

            // remainingDistance is Infinity while unknown; waits for a complete path within
            // stopping distance.
            while (remain == Mathf.Infinity || (remain - agent.stoppingDistance > Mathf.Epsilon || agent.pathStatus != NavMeshPathStatus.PathComplete))
            {
                remain = agent.remainingDistance;
                yield return null;
            }
        }
        agent.Stop();
    }
}
