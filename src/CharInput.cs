/*
 * Turns keyboard axes and the on-screen DPad into one 2-unit grid step per finished move and
 * updates the facing animation. When Jump or the DPad center is released, it looks for an
 * InteractionTrigger on the tile being faced.
 */
using UnityEngine;

[RequireComponent(typeof(CharMovement))]
public class CharInput : MonoBehaviour
{
    private CharMovement movement;
    private Animator animator;

    private Vector3 lastDir;

    private void Start()
    {
        movement = GetComponent<CharMovement>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        // A new step is read only after CharMovement has emptied its queue, so held input moves
        // tile by tile.
        if (movement.IsMoving)
            return;

        float h = Input.GetAxis("Horizontal") + DPad.GetAxisH();
        float v = Input.GetAxis("Vertical") + DPad.GetAxisV();
        Vector3 dest = transform.position;
        // Horizontal input wins, so diagonal input yields only the horizontal step; the facing
        // animation changes even when MoveTo rejects a blocked step.
        if (h > 0)
        {
            dest.x += 2;
            movement.MoveTo(dest);
            if (lastDir != Vector3.right) animator.Play("StandRight");
            lastDir = Vector3.right;
        }
        else if (h < 0)
        {
            dest.x -= 2;
            movement.MoveTo(dest);
            if (lastDir != Vector3.left) animator.Play("StandLeft");
            lastDir = Vector3.left;
        }
        else if (v > 0)
        {
            dest.y += 2;
            movement.MoveTo(dest);
            if (lastDir != Vector3.up) animator.Play("StandBack");
            lastDir = Vector3.up;
        }
        else if (v < 0)
        {
            dest.y -= 2;
            movement.MoveTo(dest);
            if (lastDir != Vector3.down) animator.Play("StandFront");
            lastDir = Vector3.down;
        }

        if (Input.GetButtonUp("Jump") || DPad.GetCenterUp())
        {
            // Probe point example: at (4,6) facing right gives (4,6)+(2,0)+(1,1) = (7,7); before
            // any move lastDir is zero, so it probes (5,7).
            Collider2D col = Physics2D.OverlapPoint(transform.position + lastDir * 2 + new Vector3(1, 1));
            if (col != null)
            {
                InteractionTrigger trigger = col.GetComponent<InteractionTrigger>();
                if (trigger != null) trigger.Trigger();
            }
        }
    }
}
