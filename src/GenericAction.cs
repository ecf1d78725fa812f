/*
 * Execute fires the inspector-set UnityEvent and disables this component, which marks it finished
 * for triggers.
 */
using UnityEngine;
using UnityEngine.Events;

public class GenericAction : BaseAction
{
    public UnityEvent Event;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public override void Execute()
    {
        Event.Invoke();
        enabled = false;
    }
}
