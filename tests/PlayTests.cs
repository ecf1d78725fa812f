/*
 * Plays Level1 with fed words, single frames and direct DPad or trigger calls, and checks where
 * the players end up, what the dialog shows, what the inventory holds and which components end up
 * enabled. Helper objects built with Game.Thing act as step-on areas and levers placed along the
 * walked path.
 */
using UnityEngine;
using Xunit;

// Walking, the DPad, interaction, step-on areas and the actions.
public class PlayTests : LevelTest
{
    // A probe action that stays enabled and counts its runs.
    private class CountAction : BaseAction
    {
        public int Count;

        public override void Execute()
        {
            ++Count;
        }
    }

    [Fact]
    public void InteractionRunsTheActionsInTurn()
    {
        var chest = Object.FindObjectOfType<InteractionTrigger>();
        // "right" is expected to move the player one cell, to (2, 0), where "jump" interacts with
        // the chest. Input stays off while the dialog shows.
        Play("right", "jump");
        Assert.Equal("An old chest stands by the wall.", Line);
        Assert.Empty(Inventory);
        Assert.False(Rig.PastPlayer.GetComponent<CharInput>().enabled);

        // Two returns page through the chest's lines, after which the key is given and the trigger
        // is turned off.
        Play("return", "return");
        Assert.Equal(new[] { "Key" }, Inventory);
        Assert.False(chest.enabled);
    }

    [Fact]
    public void WalkingMovesOneCellFrameByFrame()
    {
        var player = Rig.PastPlayer;
        Game.Feed("right");
        Engine.Frame();
        Engine.Frame();
        // After two frames the player is only 0.12 of the way into the move and is animated facing
        // right. The Game.Step below is expected to finish the cell.
        Assert.Equal(0.12f, player.transform.position.x, 4);
        Assert.True(player.GetComponent<Animator>().GetBool("IsMoving"));
        Assert.Equal(Animator.StringToHash("StandRight"), player.GetComponent<Animator>().State);

        Game.Step();
        Assert.Equal((2, 0), At(player));
        Engine.Frame();
        Assert.False(player.GetComponent<Animator>().GetBool("IsMoving"));
    }

    [Fact]
    public void WalkingIsBlockedBySolidCollidersOnly()
    {
        Play("left");
        Assert.Equal((0, 0), At(Rig.PastPlayer));
        // Left is expected to stay at the origin, while two steps down pass through to (0, −4).
        Play("down", "down");
        Assert.Equal((0, -4), At(Rig.PastPlayer));
    }

    [Fact]
    public void DPadMovesAndInteractsOnMobileOnly()
    {
        Assert.Null(Object.FindObjectOfType<DPad>());
        Application.isMobilePlatform = true;
        // The DPad exists only when the level loads with isMobilePlatform set. The flag is cleared
        // again straight after, so later loads see a desktop.
        Load("Level1");
        Application.isMobilePlatform = false;
        var dpad = Object.FindObjectOfType<DPad>();

        dpad.PressRight();
        Game.Step();
        dpad.ReleaseRight();
        Assert.Equal((2, 0), At(Rig.PastPlayer));

        // A center press and release is expected to interact like "jump", and a second one to page
        // the dialog.
        dpad.PressCenter();
        Engine.Frame();
        dpad.ReleaseCenter();
        Game.Step();
        Assert.Equal("An old chest stands by the wall.", Line);
        dpad.PressCenter();
        Engine.Frame();
        dpad.ReleaseCenter();
        Engine.Frame();
        Assert.Equal("Inside lies a rusty key. The air starts to shimmer...", Line);
    }

    [Fact]
    public void RequiredItemOpensTheDoorAndIsTaken()
    {
        // Two steps down hand control to the future player (see
        // StepOnTimeTravelHandsControlToTheFuture), who then meets the locked door.
        Play("down", "down", "right", "jump");
        var door = Object.FindObjectOfType<InteractionTrigger>();
        Assert.Equal("The door is locked.", Line);
        Assert.False(Rig.FuturePlayer.GetComponent<CharInput>().enabled);
        Game.Step();
        Assert.True(door.collider2D.enabled);

        // The key is put straight into the inventory, and Trigger is called without walking. The
        // door is expected to take the key, turn off its collider and show its triggered sprite.
        Catalog.Inventory.Add(Catalog.GetItem("Key"));
        door.Trigger();
        Game.Step();
        Assert.Empty(Inventory);
        Assert.False(door.collider2D.enabled);
        Assert.Same(door.GetComponent<SpriteRenderer>().sprite, door.GetComponent<SwitchSpriteAction>().TriggeredSprite);
    }

    [Fact]
    public void StepOnAreaRunsOncePerEntryAndGoesWhenSpent()
    {
        var count = Area(2, 0).AddComponent<CountAction>();
        int fired = 0;
        var once = Area(0, -2).AddComponent<GenericAction>();
        once.Event.AddListener(() => ++fired);

        Play("right");
        // The count is checked after one more Game.Step. Stepping left and back in is expected to
        // count a second entry.
        Game.Step();
        Assert.Equal(1, count.Count);
        Play("left", "right");
        Assert.Equal(2, count.Count);

        Play("left", "down");
        Assert.Equal(1, fired);
        // The one-off GenericAction is expected to be removed once it has run, while the
        // always-enabled CountAction stays.
        Assert.Null(Object.FindObjectOfType<GenericAction>());
        Assert.NotNull(Object.FindObjectOfType<CountAction>());
    }

    private GameObject Area(float x, float y)
    {
        var area = Game.Thing("Area", Rig.PastNode, x, y);
        // Made a trigger so the area can be walked onto instead of blocking.
        area.GetComponent<BoxCollider2D>().isTrigger = true;
        area.AddComponent<PositionTrigger>();
        return area;
    }

    [Fact]
    public void ActionsRunOnAnotherObjectThroughTriggerObjectAction()
    {
        var gate = Game.Thing("Gate", Rig.PastNode, 8, 8);
        var gateTrigger = gate.AddComponent<InteractionTrigger>();
        gateTrigger.RequiresItem = "Key";
        var tiler = gate.AddComponent<SpriteTiler>();
        var open = Game.Blank();
        gate.AddComponent<SwitchSpriteAction>().TriggeredSprite = open;
        gate.AddComponent<DeactivateObjectAction>();

        var lever = Game.Thing("Lever", Rig.PastNode, 0, -2);
        lever.AddComponent<InteractionTrigger>();
        // Using the lever is expected to run the gate's trigger and its actions too: the gate
        // needs a Key the player lacks, yet it still opens.
        lever.AddComponent<TriggerObjectAction>().ObjectToTrigger = gateTrigger;
        int fired = 0;
        lever.AddComponent<GenericAction>().Event.AddListener(() => ++fired);

        Play("down", "jump");
        Assert.Equal(1, fired);
        // After the chained run the gate's required item is expected to be empty.
        Assert.Equal("", gateTrigger.RequiresItem);
        Assert.Same(open, gate.GetComponent<SpriteRenderer>().sprite);
        // The switched sprite's texture is expected to replace the tiler's first texture as well.
        Assert.Same(open.texture, tiler.Textures[0]);
        Assert.False(gate.GetComponent<SpriteRenderer>().enabled);
        Assert.False(gate.GetComponent<BoxCollider2D>().enabled);
        Assert.False(tiler.enabled);
    }
}
