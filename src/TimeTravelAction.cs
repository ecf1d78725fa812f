/*
 * Switches the camera rig found above the main camera to the past or future view. With WaitTillEnd
 * set, IsDone stays false until the switch's completion callback sets it true.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class TimeTravelAction : BaseAction
{
    public enum Timeline
    {
        Past,
        Future
    }

    private CameraSwitch camSwitch;
    public Timeline TargetTimeline;
    public bool WaitTillEnd;

    private void Start()
    {
        camSwitch = Camera.main.GetComponentInParent<CameraSwitch>();
    }
    private void OnEnable()
    {
        // In Unity, OnEnable runs before Start, so the camera lookup is done here when camSwitch
        // is still unset.
        if (camSwitch == null){
            Start();
        }
    }
    private void Update()
    {
        
    }
    public override void Execute()
    {
        if (WaitTillEnd){
            IsDone = false;
        }
        switch (TargetTimeline)
        {
            case Timeline.Past:
                camSwitch.GoToPast(() => IsDone = true);
                break;
            case Timeline.Future:
                camSwitch.GoToFuture(() => IsDone = true);
                break;
        }
        enabled = false;
    }
}
