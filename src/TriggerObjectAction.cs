/*
 * Fires ObjectToTrigger and then disables this component.
 */
using UnityEngine;

public class TriggerObjectAction : BaseAction
{
    public BaseTrigger ObjectToTrigger;
    public bool RemoveRequirement = true;

    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
    public override void Execute()
    {
        if (RemoveRequirement){
            InteractionTrigger trigger = ObjectToTrigger as InteractionTrigger;
            if (trigger != null){
                // Runs before Trigger, so the item requirement is cleared before the trigger
                // fires; triggers that are not InteractionTriggers are fired unchanged.
                trigger.RequiresItem = string.Empty;
            }
        }
        ObjectToTrigger.Trigger();
        enabled = false;
    }
}
