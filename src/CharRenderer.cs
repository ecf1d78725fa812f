/*
 * Draws the sprite through a child MeshRenderer instead of the SpriteRenderer. Each frame it
 * copies the sprite's texture and its rect, converted to UV units, into the mesh material and sets
 * z from y.
 */
using UnityEngine;

public class CharRenderer : MonoBehaviour
{
    private SpriteRenderer sRenderer;
    private MeshRenderer mRenderer;

    private void Start()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        mRenderer = GetComponentInChildren<MeshRenderer>();
        sRenderer.enabled = false;
        mRenderer.enabled = true;
    }

    private void LateUpdate()
    {
        if (sRenderer.sprite == null)
            return;

        Vector3 pos = transform.localPosition;
        // Example: y = 2 gives z = 0.028, and lower objects get a smaller z.
        pos.z = (pos.y + 0.8f) / 100;
        transform.localPosition = pos;

        mRenderer.material.mainTexture = sRenderer.sprite.texture;

        // Converts pixels to UV: a rect at (32,64) on a 256×128 texture gives an offset of (0.125,
        // 0.5).
        Vector2 offset = sRenderer.sprite.rect.position;
        offset.x *= sRenderer.sprite.texture.texelSize.x;
        offset.y *= sRenderer.sprite.texture.texelSize.y;

        mRenderer.material.mainTextureOffset = offset;

        Vector2 scale = sRenderer.sprite.rect.size;
        scale.x *= sRenderer.sprite.texture.texelSize.x;
        scale.y *= sRenderer.sprite.texture.texelSize.y;

        mRenderer.material.mainTextureScale = scale;
    }
}
