/*
 * Step a trigger runs; IsDone starts true, so nothing waits unless an action clears it.
 */
using UnityEngine;

public abstract class BaseAction : MonoBehaviour
{
    public BaseAction()
    {
        IsDone = true;
    }

    public bool IsDone
    {
        get;
        protected set;
    }

    public abstract void Execute();
}
