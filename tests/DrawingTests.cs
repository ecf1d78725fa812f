/*
 * Checks, one Engine.Frame at a time, the state that the drawing scripts leave behind: the
 * character's mesh and texture window, the tiler's recorded draws and gizmo, the random sprite and
 * draw order, the snap helpers in edit mode, and the main menu's level change and quit flag. Each
 * test starts from the Level1 scene that LevelTest loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Drawing, the editor helpers and the main menu.
public class DrawingTests : LevelTest
{
    [Fact]
    public void CharRendererDrawsTheSpriteOnItsMesh()
    {
        var player = Rig.PastPlayer;
        var texture = new Texture2D(64, 32);
        player.GetComponent<SpriteRenderer>().sprite = new Sprite { texture = texture, rect = new Rect(16, 8, 32, 16) };
        Engine.Frame();

        var mesh = player.GetComponent<CharRenderer>().GetComponentInChildren<MeshRenderer>();
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        Assert.True(mesh.enabled);
        Assert.Same(texture, mesh.material.mainTexture);
        // Offset and scale are the sprite rect over the texture size: 16/64 and 8/32 give 0.25,
        // and 32/64 and 16/32 give 0.5.
        Assert.Equal((0.25f, 0.25f), (mesh.material.mainTextureOffset.x, mesh.material.mainTextureOffset.y));
        Assert.Equal((0.5f, 0.5f), (mesh.material.mainTextureScale.x, mesh.material.mainTextureScale.y));
        Assert.Equal(0.008f, player.transform.position.z, 5);
    }

    [Fact]
    public void SpriteTilerDrawsAQuadPerTile()
    {
        var wall = Game.Thing("Long wall", Rig.PastNode, 2, 4);
        // A width scale of 2 is expected to give two quads, read back from each draw's translation
        // column (m03, m13, m23).
        wall.transform.localScale = new Vector3(2, 1, 1);
        var tiler = wall.AddComponent<SpriteTiler>();
        tiler.Offset = 5;
        Engine.Frame();

        var sprite = wall.GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        Assert.Equal(new[] { (3f, 5f, 0.1f), (5f, 5f, 0.1f) }, Graphics.Drawn.Select(d => (d.matrix.m03, d.matrix.m13, d.matrix.m23)));
        Assert.All(Graphics.Drawn, d => Assert.Same(sprite.sprite.texture, d.properties.GetTexture("_MainTex")));
        Assert.All(Graphics.Drawn, d => Assert.Same(sprite.sharedMaterial, d.material));

        var other = new Texture2D(8, 8);
        tiler.Textures[0] = other;
        // The new texture is expected in the next frame's draws only after UpdatePropBlocks has
        // run.
        tiler.UpdatePropBlocks();
        Engine.Frame();
        Assert.Same(other, Graphics.Drawn[0].properties.GetTexture("_MainTex"));

        tiler.OnDrawGizmos();
        Assert.Equal((new Vector3(4, 5, 1), new Vector3(4, 2, 2)), Gizmos.Cubes.Single());
    }

    [Fact]
    public void SpriteTilerDoublesItsRowsAndPicksAmongItsTextures()
    {
        var floor = Game.Thing("Floor", Rig.PastNode, 0, 0);
        var tiler = floor.AddComponent<SpriteTiler>();
        tiler.DoublePlacement = true;
        tiler.Textures = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
        Engine.Frame();

        // A 1×1 floor with DoublePlacement gives two rows, at y 1 and 3.
        Assert.Equal(new[] { 1f, 3f }, Graphics.Drawn.Select(d => d.matrix.m13));
        // The texture is picked among several, so the test checks only that each one comes from
        // the list.
        Assert.All(Graphics.Drawn, d => Assert.Contains(d.properties.GetTexture("_MainTex"), tiler.Textures));
    }

    [Fact]
    public void SpriteHelpersSetSpriteAndDrawOrder()
    {
        var rock = Game.Thing("Rock", Rig.PastNode, 0, 7);
        var chosen = Game.Blank();
        rock.AddComponent<RandomSprite>().sprites = new[] { chosen };
        var order = rock.AddComponent<SetDrawOrder>();
        order.offset = 2;
        Engine.Frame();
        var sprite = rock.GetComponent<SpriteRenderer>();
        Assert.Same(chosen, sprite.sprite);
        // The order is expected to be the offset minus y: 2 − 7 = −5.
        Assert.Equal(-5, sprite.sortingOrder);

        rock.transform.position = new Vector3(0, 10);
        Engine.Frame();
        // Without SetEveryFrame the first order stays after a move. With it, at y 10 the order
        // becomes 2 − 10 = −8.
        Assert.Equal(-5, sprite.sortingOrder);
        order.SetEveryFrame = true;
        Engine.Frame();
        Assert.Equal(-8, sprite.sortingOrder);
    }

    [Fact]
    public void SnapHelpersRoundOnlyInEditMode()
    {
        var rock = Game.Thing("Rock", Rig.PastNode, 1.4f, 2.6f);
        rock.transform.localScale = new Vector3(1.6f, 0.4f, 1);
        rock.AddComponent<SnapPosition>();
        rock.AddComponent<SnapScale>();
        Engine.Frame();
        // In play mode neither helper changes anything.
        Assert.Equal(new Vector3(1.4f, 2.6f), rock.transform.position);

        // This static flag is left false here, and the LevelTest constructor sets it back to true
        // for the next test.
        Application.isPlaying = false;
        Engine.Frame();
        // Edit mode rounds position (1.4, 2.6) to (1, 3) and scale (1.6, 0.4) to (2, 0).
        Assert.Equal(new Vector3(1, 3), rock.transform.position);
        Assert.Equal(new Vector3(2, 0, 1), rock.transform.localScale);
    }

    [Fact]
    public void MainMenuStartsTheFirstLevelAndQuits()
    {
        Load("MainMenu");
        Play("new");
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.NotNull(Object.FindObjectOfType<CameraSwitch>());
        // LoadLevel empties the scene first, so the menu's script is gone once Level1 is built.
        Assert.Null(Object.FindObjectOfType<MainMenuActions>());

        Load("MainMenu");
        Play("exit");
        Assert.True(Engine.QuitRequested);
        // The flag is reset so that the escape check shows its own effect.
        Engine.QuitRequested = false;
        Play("escape");
        Assert.True(Engine.QuitRequested);
    }
}
