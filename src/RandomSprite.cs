/*
 * On Start, picks one of the sprites at random for the SpriteRenderer, also in the editor; an
 * empty or missing array leaves the sprite unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomSprite : MonoBehaviour
{
    public Sprite[] sprites;

    private void Start()
    {
        if (sprites == null || sprites.Length == 0) return;
        SpriteRenderer sRenderer = GetComponent<SpriteRenderer>();
        sRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
    }

    private void Update()
    {

    }
}
