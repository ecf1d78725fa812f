/*
 * Draws the object as a grid of quads with Graphics.DrawMesh in place of its SpriteRenderer,
 * giving each cell a random texture from Textures through a MaterialPropertyBlock. The grid size
 * comes from localScale, and the cell spacing from TilesX and TilesY. In play mode placement is
 * fixed at Start; in the editor it is recomputed every frame.
 */
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteTiler : MonoBehaviour
{
    public int TilesX = 1;
    public int TilesY = 1;
    public Mesh Quad;
    public Material Material;
    public int Offset;
    public bool DoublePlacement;

    public Texture2D[] Textures;

    /// <summary>
    /// Holds one block per Textures entry, in the same order; randIdx indexes into this array.
    /// </summary>
    private MaterialPropertyBlock[] propBlocks;

    private int[,] randIdx;

    private Matrix4x4 baseMat;
    private int countX;
    private int countY;

    private void Start()
    {
        createPropBlocks();
        createRandIdx();
        updateBaseMat();
        updateCounts();

        GetComponent<SpriteRenderer>().enabled = false;
    }

    private void createPropBlocks()
    {
        // An empty Textures array falls back to the sprite's own texture.
        if (Textures.Length == 0)
            Textures = new Texture2D[] { GetComponent<SpriteRenderer>().sprite.texture };

        propBlocks = Textures.Select(t =>
        {
            var b = new MaterialPropertyBlock();
            b.AddTexture("_MainTex", t);
            return b;
        }).ToArray();
    }

    public void UpdatePropBlocks()
    {
        // Repoints each block at the matching Textures entry after an entry has been replaced in
        // place.
        for (int i = 0; i < propBlocks.Length; ++i)
        {
            propBlocks[i].SetTexture("_MainTex", Textures[i]);
        }
    }

    private void createRandIdx()
    {
        // The width here is the scale divided by TilesX, which can be less than countX; Update
        // then regrows the table.
        createRandIdx((int)transform.localScale.x / TilesX, (int)transform.localScale.y / TilesY);
    }

    private void createRandIdx(int width, int height)
    {
        randIdx = new int[width, height];
        for (int x = 0; x < width; ++x)
        {
            for (int y = 0; y < height; ++y)
            {
                randIdx[x, y] = Random.Range(0, propBlocks.Length);
            }
        }
    }

    private void updateBaseMat()
    {
        // Example: position (0,0) with TilesX = TilesY = 1 gives translation (1,1) and scale 2×2;
        // DoublePlacement stretches the quad to twice its height.
        baseMat = Matrix4x4.TRS(transform.position + new Vector3(TilesX, TilesY), transform.rotation, new Vector3(2 * TilesX, 2 * TilesY, 1));
        if (DoublePlacement)
            baseMat *= Matrix4x4.Scale(new Vector3(1, 2, 1));
    }

    private void updateCounts()
    {
        countX = (int)transform.localScale.x;
        countY = (int)transform.localScale.y;

        if (countX < 1) countX = 1;
        if (countY < 1) countY = 1;

        if (DoublePlacement)
            countY *= 2;
    }

    private void Update()
    {
        if (Material == null)
            Material = GetComponent<SpriteRenderer>().sharedMaterial;

        // Changing the length of Textures in the inspector rebuilds the blocks and rerolls every
        // cell.
        if (propBlocks == null || propBlocks.Length != Textures.Length)
        {
            createPropBlocks();
            createRandIdx();
        }

        if (!Application.isPlaying)
        {
            updateBaseMat();
            updateCounts();
        }

        // Regrowing rerolls all cells, while a larger table is kept as it is.
        if (randIdx == null || randIdx.GetLength(0) < countX || randIdx.GetLength(1) < countY) createRandIdx(countX, countY);

        for (int x = 0; x < countX; ++x)
        {
            for (int y = 0; y < countY; ++y)
            {
                Matrix4x4 mat = baseMat;
                // Example: scale (3,2), TilesX = TilesY = 1 and position (0,0) put cell (2,1) at
                // (5,3), with z raised by (3 + Offset)/100.
                mat.m03 += x * 2 * TilesX;
                mat.m13 += y * 2 * TilesY;
                mat.m23 += (mat.m13 + Offset) / 100;

                var propBlock = propBlocks[randIdx[x, y]];
                Graphics.DrawMesh(Quad, mat, Material, gameObject.layer, null, 0, propBlock);
            }
        }
    }

    public void OnDrawGizmos()
    {
        // Draws a fully transparent box spanning the position to position + 2 × localScale.
        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        Gizmos.DrawCube(transform.position + transform.localScale, transform.localScale * 2);
    }
}
