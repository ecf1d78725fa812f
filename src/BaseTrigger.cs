/*
 * Once Trigger is called, starts this object's BaseAction components in order, at most one per
 * frame, each only after the previous one reports IsDone.
 */
using UnityEngine;

public abstract class BaseTrigger : MonoBehaviour
{
    protected BaseAction[] actions;
    /// <summary>
    /// -1 means idle; reaching actions.Length means every action has started, and the next Update
    /// resets it to -1.
    /// </summary>
    protected int currActionIdx;

    protected void Start()
    {
        actions = GetComponents<BaseAction>();
        currActionIdx = -1;
    }

    protected void Update()
    {
        if (currActionIdx < 0)
            return;

        if (currActionIdx == actions.Length)
        {
            currActionIdx = -1;
            return;
        }

        if (currActionIdx == 0 || actions[currActionIdx - 1].IsDone)
        {
            actions[currActionIdx].Execute();
            ++currActionIdx;
        }
    }

    public virtual void Trigger()
    {
        // Start iterating the actions.
        if (currActionIdx == -1)
            currActionIdx = 0;
    }
}
