/*
 * Execute hides this object by disabling its renderer, its 2D collider and any SpriteTiler; the
 * component itself stays enabled and IsDone stays true.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class DeactivateObjectAction : BaseAction
{
    private void Start()
    {

    }

    private void Update()
    {

    }

    public override void Execute()
    {
        if (renderer != null) renderer.enabled = false;
        if (collider2D != null) collider2D.enabled = false;

        SpriteTiler tiler = GetComponent<SpriteTiler>();
        if (tiler != null) tiler.enabled = false;
    }
}
