/*
 * Runs its actions when CharInput triggers it, first removing RequiresItem from the inventory. If
 * that item is missing, it shows FailDialogId with the player frozen instead.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class InteractionTrigger : BaseTrigger
{
    public string RequiresItem;
    public string FailDialogId;

    private ItemCatalog catalog;
    private DialogSystem dialogs;

    private void Start()
    {
        catalog = FindObjectOfType<ItemCatalog>();
        dialogs = FindObjectOfType<DialogSystem>();

        base.Start();
    }

    private void Update()
    {
        // All is true on an empty array, so a trigger with no actions disables itself at once.
        if (actions.All(a => !a.enabled))
        {
            enabled = false;
        }

        base.Update();
    }

    public override void Trigger()
    {
        // A call made while a sequence is running is ignored.
        if (currActionIdx > -1) return;

        bool result = catalog.Inventory.Remove(catalog.GetItem(RequiresItem));
        if (RequiresItem != string.Empty && result == false)
        {
            dialogs.ShowDialog(FailDialogId, true);
            return;
        }
        catalog.RefreshUI();

        base.Trigger();
    }
}
