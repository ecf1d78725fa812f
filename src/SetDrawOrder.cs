/*
 * Sets sortingOrder to minus the truncated y plus offset, so higher objects draw behind lower
 * ones. In play mode this happens only at Start unless SetEveryFrame is set; in the editor it
 * happens every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetDrawOrder : MonoBehaviour
{
    public bool SetEveryFrame;
    public int offset;

    private SpriteRenderer spriteRenderer;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (Application.isPlaying)
            spriteRenderer.sortingOrder = ((int)transform.position.y) * -1 + offset;
    }

    private void Update()
    {
        if (Application.isPlaying && !SetEveryFrame)
            return;

        // Example: y = 3.7 with offset 2 gives -3 + 2 = -1.
        int toSet = ((int)transform.position.y) * -1 + offset;
        if (spriteRenderer.sortingOrder != toSet)
            spriteRenderer.sortingOrder = toSet;
    }
}
