/*
 * Moves the packet in a straight line to a Node at constant speed, then notifies that Node; while
 * set, the target is drawn as a red gizmo line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Packet : MonoBehaviour
{
    public int mojo;
    public int heat;
    public float speed;
    public Node destination;
    public Node lastNodeVisited;

    private void OnDrawGizmos()
    {
        if (destination != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, destination.transform.position);
        }
    }

    public void MoveToDestination(Node newDestination)
    {
        StartCoroutine(MoveRoutine(newDestination));
    }

    IEnumerator MoveRoutine(Node newDestination)
    {
        destination = newDestination;
        float distance = Vector3.Distance(transform.position, destination.transform.position);
        // Travel time in seconds, e.g. distance 10 at speed 5 gives 2.
        float timeInterval = distance / this.speed;

        // Both endpoints are fixed at start, so a Node that moves afterwards is not followed.
        Vector3 originalPos = transform.position;
        Vector3 finalPos = destination.transform.position;

        float timer = 0f;
        float t = 0f;
        while (t < 1f)
        {
            timer = timer + Time.deltaTime;
            // Clamping makes the final step land exactly on finalPos, which also ends the loop.
            t = Mathf.Clamp01(timer / timeInterval);
            Vector3 pos = Vector3.Lerp(originalPos, finalPos, t);
            transform.position = pos;

            yield return new WaitForEndOfFrame();
        }

        // Called once, only after the packet has reached finalPos.
        destination.OnPacketReceived(this, true);

        yield return null;
    }
}
