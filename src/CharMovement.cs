/*
 * Moves the object along a queue of waypoints, stepping toward the head each frame and feeding the
 * animator's IsMoving flag. MoveTo appends a waypoint only when a 2D linecast finds no non-trigger
 * collider other than its own in the way.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharMovement : MonoBehaviour
{
    public float Speed = 0.12f;

    private Animator animator;
    private Queue<Vector3> destQueue;
    private Vector3 lastDir;

    public bool IsMoving
    {
        get { return destQueue.Count > 0; }
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        destQueue = new Queue<Vector3>();
    }

    private void Update()
    {
        animator.SetBool("IsMoving", IsMoving);

        if (!IsMoving)
            return;

        Vector3 dest = destQueue.Peek();
        Vector3 currPos = transform.position;
        currPos.z = dest.z;
        // Speed is per 0.02 s: Speed 0.12 at a smoothDeltaTime of 0.04 gives 0.24 units this
        // frame.
        float moveSpeed = Speed * Time.smoothDeltaTime / 0.02f;

        if (Vector3.Distance(currPos, dest) > moveSpeed)
        {
            lastDir = (dest - currPos).normalized;
            currPos += lastDir * moveSpeed;
        }
        else if (destQueue.Count > 1)
        {
            // When within one step of a waypoint with more queued, it is dropped without snapping,
            // so motion carries on into the next leg.
            destQueue.Dequeue();
            lastDir = (dest - currPos).normalized;
            currPos += lastDir * moveSpeed;
        }
        else
        {
            currPos = dest;
            destQueue.Dequeue();
        }

        transform.position = currPos;
    }

    public bool MoveTo(Vector3 pos)
    {
        Vector3 from = transform.position;
        if (destQueue.Count > 0) from = destQueue.Peek();

        // This (1,1) offset is the same one CharInput and PositionTrigger add to their probe
        // points.
        Vector3 offset = new Vector3(1, 1, 0);
        var hits = Physics2D.LinecastAll(from + offset, pos + offset).Where(h =>
            h.collider.gameObject != gameObject && !h.collider.isTrigger);

        if (hits.Any()) return false;

        destQueue.Enqueue(pos);
        return true;
    }
}
