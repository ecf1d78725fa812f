/*
 * Checks that the dialog system pages lines, then turns input back on and calls back. Checks the
 * item catalog's inventory and panel, where names starting with "*" are kept but not shown. Checks
 * that the camera rig moves between past and future nodes, hands CharInput to that timeline's
 * player and blends the camera by Lerp.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Dialogs, the inventory and time travel.
public class SystemTests : LevelTest
{
    [Fact]
    public void DialogShowsItsLinesOneByOneThenCallsBack()
    {
        bool done = false;
        Dialogs.ShowDialog("DoorLocked", true, () => done = true);
        Assert.Equal("The door is locked.", Line);
        Assert.False(Rig.PastPlayer.GetComponent<CharInput>().enabled);

        Play("return");
        Assert.Equal("Perhaps its key lies somewhere in the past.", Line);
        // The last line is closed by setting Return straight on Input for one frame, which the
        // engine clears when the frame ends.
        Input.KeysUp.Add(KeyCode.Return);
        Engine.Frame();
        Assert.Null(Line);
        Assert.True(done);
        Assert.True(Rig.PastPlayer.GetComponent<CharInput>().enabled);
        Assert.Equal(Animator.StringToHash("SwitchToPast"), Rig.GetComponent<Animator>().State);

        // An unknown id is expected to show nothing and to leave input on.
        Dialogs.ShowDialog("NoSuchDialog", true);
        Assert.Null(Line);
        Assert.True(Rig.PastPlayer.GetComponent<CharInput>().enabled);

        var lineless = new GameObject("Lineless dialogs").AddComponent<DialogSystem>();
        lineless.DialogsCanvas = Dialogs.DialogsCanvas;
        lineless.XmlAsset = new TextAsset("<Dialogs><Dialog Id=\"Empty\" /></Dialogs>");
        // A frame runs before ShowDialog so that the new dialog system gets a frame with its XML
        // set. A dialog with no lines is expected to call back at once.
        Engine.Frame();
        done = false;
        lineless.ShowDialog("Empty", true, () => done = true);
        Assert.True(done);
        Assert.True(Rig.PastPlayer.GetComponent<CharInput>().enabled);
    }

    [Fact]
    public void GivenItemsShowInThePanelButFlagsDoNot()
    {
        var panel = Catalog.InvPanel.transform;
        Assert.False(Catalog.InvPanel.activeInHierarchy);
        var giver = Game.Thing("Giver", Rig.PastNode, 8, 8);
        var key = giver.AddComponent<GiveItemAction>();
        key.ItemName = "Key";
        var flag = giver.AddComponent<GiveItemAction>();
        // A "*" name goes into the inventory, but the panel is expected to show one child only,
        // for the key.
        flag.ItemName = "*Seen";
        Engine.Frame();
        key.Execute();
        flag.Execute();
        Engine.Frame();

        Assert.Equal(new[] { "Key", "*Seen" }, Inventory);
        Assert.Same(Catalog.List[0], Catalog.GetItem("Key"));
        Assert.Same(Catalog.Inventory[1], Catalog.GetItem("*Seen"));
        Assert.True(Catalog.InvPanel.activeInHierarchy);
        Assert.Equal(1, panel.childCount);
        Assert.Same(Catalog.List[0].Sprite, panel.GetChild(0).GetComponent<Image>().sprite);

        // Opening the door takes the key. With only a flag left, the panel is expected to hide and
        // be emptied.
        Play("down", "down", "right", "jump");
        Assert.Equal(new[] { "*Seen" }, Inventory);
        Assert.False(Catalog.InvPanel.activeInHierarchy);
        Assert.Equal(0, panel.childCount);
    }

    [Fact]
    public void StepOnTimeTravelHandsControlToTheFuture()
    {
        Play("down", "down");
        Assert.True(Rig.FutureNode.activeInHierarchy);
        Assert.False(Rig.PastNode.activeInHierarchy);
        Assert.True(Rig.FuturePlayer.GetComponent<CharInput>().enabled);
        // Stepping onto the time-travel area is expected to end with Lerp at 1 and the future
        // player in control.
        Assert.Equal(1, Rig.Lerp);

        // A Lerp of 0.5 is expected to put the camera halfway, at (0, −2), with z rounded to −10.
        Rig.Lerp = 0.5f;
        Engine.Frame();
        Vector3 cam = Rig.transform.GetChild(0).localPosition;
        Assert.Equal((0, -2, -10), (cam.x, cam.y, Mathf.Round(cam.z)));

        bool done = false;
        Rig.GoToPast(() => done = true);
        Assert.Equal(Animator.StringToHash("SwitchToPast"), Rig.GetComponent<Animator>().State);
        // Control returns and the callback runs only once the SwitchToPast clip has been played
        // through.
        Game.PlayClip(Rig);
        Assert.True(done);
        Assert.True(Rig.PastNode.activeInHierarchy);
        Assert.False(Rig.FutureNode.activeInHierarchy);
        Assert.True(Rig.PastPlayer.GetComponent<CharInput>().enabled);
        Assert.False(Rig.FuturePlayer.GetComponent<CharInput>().enabled);
    }

    [Fact]
    public void TimeTravelWaitingTillEndHoldsTheChain()
    {
        // The lever hangs under a node outside both timelines, so switching timelines leaves it in
        // place.
        var lever = Game.Thing("Lever", new GameObject("Outside the timelines"), 8, 8);
        var trigger = lever.AddComponent<InteractionTrigger>();
        var travel = lever.AddComponent<TimeTravelAction>();
        travel.TargetTimeline = TimeTravelAction.Timeline.Future;
        travel.WaitTillEnd = true;
        float lerpSeen = -1;
        lever.AddComponent<GenericAction>().Event.AddListener(() => lerpSeen = Rig.Lerp);

        Engine.Frame();
        trigger.Trigger();
        Game.Step();
        // The GenericAction is expected to see Lerp at 1, so with WaitTillEnd it runs only after
        // the travel has finished.
        Assert.Equal(1, lerpSeen);
    }
}
