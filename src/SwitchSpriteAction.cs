/*
 * Execute swaps the sprite to TriggeredSprite and, when a SpriteTiler is present, also its first
 * texture, refreshing the tiler's blocks; it then disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[DisallowMultipleComponent]
public class SwitchSpriteAction : BaseAction
{
    private SpriteRenderer spriteRenderer;
    private SpriteTiler spriteTiler;

    public Sprite TriggeredSprite;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteTiler = GetComponent<SpriteTiler>();
    }

    private void OnEnable()
    {
        // OnEnable can run before the first Start, so Start is called here to cache both
        // components if they are not set yet.
        if (spriteRenderer == null)
        {
            Start();
        }
    }

    private void Update()
    {

    }

    public override void Execute()
    {
        spriteRenderer.sprite = TriggeredSprite;
        if (spriteTiler != null)
        {
            spriteTiler.Textures[0] = TriggeredSprite.texture;
            spriteTiler.UpdatePropBlocks();
        }
        enabled = false;
    }
}
