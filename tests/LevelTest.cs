/*
 * Resets the static engine state that tests change (isPlaying, the quit flag, the level loader),
 * then loads Level1. After each load it looks up the camera rig, item catalog and dialog system
 * for tests to use, and gives helpers for feeding words and reading the shown line, inventory
 * names and positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on Level1 as the example builds it, and plays it with the example's words.
public abstract class LevelTest
{
    protected CameraSwitch Rig;
    protected ItemCatalog Catalog;
    protected DialogSystem Dialogs;

    protected LevelTest()
    {
        Application.isPlaying = true;
        Engine.QuitRequested = false;
        Engine.LevelLoader = Game.Load;
        Load("Level1");
    }

    protected void Load(string level)
    {
        // The lookups come after a Game.Step, so they find the objects of the level just built.
        Application.LoadLevel(level);
        Game.Step();
        Rig = Object.FindObjectOfType<CameraSwitch>();
        Catalog = Object.FindObjectOfType<ItemCatalog>();
        Dialogs = Object.FindObjectOfType<DialogSystem>();
    }

    protected static void Play(params string[] words)
    {
        foreach (string word in words)
        {
            Game.Feed(word);
            Game.Step();
        }
    }

    protected string Line
    {
        // Gives null while the dialog canvas is disabled, so tests can assert that no dialog is
        // showing.
        get { return Dialogs.DialogsCanvas.enabled ? Dialogs.DialogsCanvas.GetComponentInChildren<UnityEngine.UI.Text>().text : null; }
    }

    protected string[] Inventory
    {
        get { return Catalog.Inventory.Select(i => i.Name).ToArray(); }
    }

    protected static (float, float) At(GameObject go)
    {
        return (go.transform.position.x, go.transform.position.y);
    }
}
