/*
 * Fires when any object tagged "Player" enters its collider, testing that object's position plus
 * (1,1), and fires only on the frame of entry. Once every action is disabled, the whole GameObject
 * is deactivated.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class PositionTrigger : BaseTrigger
{
    GameObject[] players;
    bool isColliding;
    bool wasColliding;

    private void Start()
    {
        base.Start();
        players = GameObject.FindGameObjectsWithTag("Player");
    }

    private void Update()
    {
        if (actions.All(a => !a.enabled))
        {
            gameObject.SetActive(false);
        }

        wasColliding = isColliding;
        isColliding = players.Any(p => this.collider2D.OverlapPoint(p.transform.position + new Vector3(1, 1)));

        if (isColliding && !wasColliding)
        {
            Trigger();
        }

        base.Update();
    }
}
