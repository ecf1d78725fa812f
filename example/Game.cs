// The example does the engine's part for the game: it builds the scenes in code from the game's own
// components, runs the frames, plays the camera rig's switch clips and feeds the typed input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Load is installed as the level loader before the first level is asked for. Then each typed
    /// line is fed in, frames run until the players settle, and a one-line summary of the scene is
    /// printed.
    /// </summary>
    public static void Main()
    {
        Engine.LevelLoader = Load;
        Application.LoadLevel("MainMenu");
        Step();
        Console.WriteLine(Describe());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Feed(line.Trim());
            Step();
            Console.WriteLine(Describe());
        }
    }

    // One typed word: an axis step, a button or key released, or a menu button pressed.
    public static void Feed(string word)
    {
        // The menu is looked up again for each word, and only among active objects. So "new" and
        // "exit" do nothing once no menu is live, and an unknown word sets nothing though Main
        // still runs frames after it.
        var menu = UnityEngine.Object.FindObjectOfType<MainMenuActions>();
        switch (word)
        {
            // An axis word sets one axis to a full -1 or 1. The other words add to the released
            // buttons or keys, and Engine.Frame ends every frame with Input.Clear.
            case "left": Input.Axes["Horizontal"] = -1; break;
            case "right": Input.Axes["Horizontal"] = 1; break;
            case "up": Input.Axes["Vertical"] = 1; break;
            case "down": Input.Axes["Vertical"] = -1; break;
            case "jump": Input.ButtonsUp.Add("Jump"); break;
            case "return": Input.KeysUp.Add(KeyCode.Return); break;
            case "escape": Input.KeysUp.Add(KeyCode.Escape); break;
            case "new": if (menu != null) menu.NewGame(); break;
            case "exit": if (menu != null) menu.Exit(); break;
        }
    }

    // Runs frames until the players stop.
    public static void Step()
    {
        // At least three frames run, then more while any active CharMovement reports IsMoving. On
        // the menu, which has no player, exactly three run.
        for (int frame = 0; frame < 3 || UnityEngine.Object.FindObjectsOfType<CharMovement>().Any(m => m.IsMoving); ++frame)
        {
            Engine.Frame();
            var rig = UnityEngine.Object.FindObjectOfType<CameraSwitch>();
            // A nonzero Animator state on the rig means a switch clip was asked for during that
            // frame, and the clip is played at once within the same step.
            if (rig != null && rig.GetComponent<Animator>().State != 0)
                PlayClip(rig);
        }
    }

    // The rig's switch clip: its events at the start and the end, and Lerp moving to its timeline.
    public static void PlayClip(CameraSwitch rig)
    {
        var anim = rig.GetComponent<Animator>();
        // Any nonzero state other than the SwitchToFuture hash plays as a switch to the past.
        bool future = anim.State == Animator.StringToHash("SwitchToFuture");
        // The state is cleared before the clip's events run, so Step does not start the same clip
        // again after the frames below.
        anim.State = 0;
        if (future) rig.BeforeSwitchToFuture(); else rig.BeforeSwitchToPast();
        float from = rig.Lerp;
        for (int i = 1; i <= 10; ++i)
        {
            // Lerp moves a tenth of the way per frame toward 1 (future) or 0 (past) and lands on
            // it at i = 10. From 0.4 toward the past it goes 0.36, 0.32, and so on down to 0.
            rig.Lerp = from + ((future ? 1 : 0) - from) * i / 10;
            Engine.Frame();
        }
        if (future) rig.AfterSwitchToFuture(); else rig.AfterSwitchToPast();
    }

    public static string Describe()
    {
        // The summary is the level name, then one part for each active Player-tagged object, the
        // dialog system and the catalog when present. The menu scene has none of these, so only
        // its name is printed.
        string text = Application.loadedLevelName;
        foreach (var player in GameObject.FindGameObjectsWithTag("Player"))
            text += string.Format(" | {0} ({1}, {2})", player.name, player.transform.position.x, player.transform.position.y);
        var dialogs = UnityEngine.Object.FindObjectOfType<DialogSystem>();
        if (dialogs != null)
            text += " | dialog: " + (dialogs.DialogsCanvas.enabled ? dialogs.DialogsCanvas.GetComponentInChildren<Text>().text : "none");
        var catalog = UnityEngine.Object.FindObjectOfType<ItemCatalog>();
        if (catalog != null)
            text += " | inventory: " + (catalog.Inventory.Count == 0 ? "none" : string.Join(", ", catalog.Inventory.Select(i => i.Name)));
        return text;
    }

    public static void Load(string level)
    {
        if (level == "MainMenu")
            new GameObject("Main menu").AddComponent<MainMenuActions>();
        if (level != "Level1")
            return;

        var rig = new GameObject("Camera rig", typeof(Animator));
        var cam = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.SetParent(rig.transform);
        var camSwitch = rig.AddComponent<CameraSwitch>();

        // Built before the objects that show dialogs, so that it updates first: the DPad's centre
        // release that starts a dialog does not also turn its first line.
        var canvas = new GameObject("Dialog canvas", typeof(Canvas));
        new GameObject("Dialog line", typeof(Text)).transform.SetParent(canvas.transform);
        var dialogs = new GameObject("Dialogs").AddComponent<DialogSystem>();
        dialogs.DialogsCanvas = canvas.GetComponent<Canvas>();
        // Dialogs.xml must sit beside the program: ReadAllText throws if it is missing, which
        // leaves the level partly built.
        dialogs.XmlAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogs.xml")));

        var catalog = new GameObject("Item catalog").AddComponent<ItemCatalog>();
        catalog.InvPanel = new GameObject("Inventory panel", typeof(RectTransform));
        catalog.ItemPrefab = new GameObject("Item", typeof(RectTransform), typeof(Image));
        catalog.List = new[] { new Item { Name = "Key", Sprite = Blank() } };

        camSwitch.PastNode = new GameObject("PastNode");
        camSwitch.FutureNode = new GameObject("FutureNode");
        // Both nodes stay at the origin, so every position set below is the same locally and in
        // the world, and each timeline's player starts at (0, 0).
        camSwitch.PastPlayer = Player("Past player", camSwitch.PastNode);
        camSwitch.FuturePlayer = Player("Future player", camSwitch.FutureNode);
        foreach (var node in new[] { camSwitch.PastNode, camSwitch.FutureNode })
        {
            Thing("Wall", node, -2, 0);
            Thing("Wall", node, 0, 2);
        }

        var chest = Thing("Chest", camSwitch.PastNode, 4, 0);
        chest.AddComponent<InteractionTrigger>();
        var show = chest.AddComponent<ShowDialogAction>();
        show.DialogId = "Chest";
        show.WaitTillEnd = true;
        chest.AddComponent<GiveItemAction>().ItemName = "Key";

        // The door takes the chest's cell, (4, 0), in the other timeline. Its RequiresItem names
        // the Key that the past chest gives.
        var door = Thing("Door", camSwitch.FutureNode, 4, 0);
        var lockedDoor = door.AddComponent<InteractionTrigger>();
        lockedDoor.RequiresItem = "Key";
        lockedDoor.FailDialogId = "DoorLocked";
        door.AddComponent<SwitchSpriteAction>().TriggeredSprite = Blank();
        door.AddComponent<RemoveColliderAction>();

        var portal = Thing("Portal", camSwitch.PastNode, 0, -4);
        portal.GetComponent<BoxCollider2D>().isTrigger = true;
        portal.AddComponent<PositionTrigger>();
        portal.AddComponent<TimeTravelAction>().TargetTimeline = TimeTravelAction.Timeline.Future;
        // The future node is switched off only after it is built, so its behaviours already got
        // OnEnable as they were added. While it is off, its objects are left out of finds, tag
        // lookups and frames, and switching it on sends OnEnable again.
        camSwitch.FutureNode.SetActive(false);

        new GameObject("DPad").AddComponent<DPad>();
    }

    public static GameObject Player(string name, GameObject node)
    {
        var player = Thing(name, node, 0, 0);
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<CharMovement>();
        player.AddComponent<CharInput>();
        // The Mesh child keeps a zero local position, so it sits on the player. It exists before
        // CharRenderer is added and gets its OnEnable.
        new GameObject("Mesh", typeof(MeshRenderer)).transform.SetParent(player.transform, false);
        player.AddComponent<CharRenderer>();
        return player;
    }

    // An object of the grid: a blank sprite and a box collider over its 2-unit cell.
    public static GameObject Thing(string name, GameObject node, float x, float y)
    {
        var thing = new GameObject(name, typeof(SpriteRenderer));
        thing.transform.SetParent(node.transform);
        thing.transform.position = new Vector3(x, y);
        thing.GetComponent<SpriteRenderer>().sprite = Blank();
        var box = thing.AddComponent<BoxCollider2D>();
        // The offset puts the object's position at the lower-left corner of its cell: a wall at
        // (-2, 0) covers x from -2 to 0 and y from 0 to 2.
        box.offset = new Vector2(1, 1);
        box.size = new Vector2(2, 2);
        return thing;
    }

    // Art is a blank placeholder.
    public static Sprite Blank()
    {
        return new Sprite { texture = new Texture2D(16, 16), rect = new Rect(0, 0, 16, 16) };
    }
}
