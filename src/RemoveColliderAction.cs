/*
 * Execute disables the required 2D collider and then this component, so triggers treat it as
 * finished.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class RemoveColliderAction : BaseAction
{
    private void Start()
    {

    }

    private void Update()
    {

    }

    public override void Execute()
    {
        collider2D.enabled = false;
        enabled = false;
    }
}
