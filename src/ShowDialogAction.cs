/*
 * Execute opens DialogId and disables itself. With WaitTillEnd set, IsDone stays false until the
 * dialog closes, so BaseTrigger holds back the next action.
 */
using UnityEngine;

public class ShowDialogAction : BaseAction
{
    private DialogSystem dialogs;

    public bool FreezePlayer = true;
    public string DialogId;
    public bool WaitTillEnd;

    private void Start()
    {
        dialogs = FindObjectOfType<DialogSystem>();
    }

    private void Update()
    {

    }

    public override void Execute()
    {
        if (WaitTillEnd)
            IsDone = false;

        dialogs.ShowDialog(DialogId, FreezePlayer, () =>
            {
                IsDone = true;
            });

        enabled = false;
    }
}
