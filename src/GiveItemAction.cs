/*
 * Execute adds an item to the shared inventory and then disables itself. A name starting with '*'
 * adds a fresh Item with that name, which the panel never lists. Any other name is looked up in
 * the catalog, added if found, and the panel is refreshed.
 */
using UnityEngine;

public class GiveItemAction : BaseAction
{
    public string ItemName;

    private ItemCatalog catalog;

    private void Start()
    {
        catalog = FindObjectOfType<ItemCatalog>();
    }

    private void Update()
    {

    }

    public override void Execute()
    {
        if (ItemName[0] == '*')
        {
            catalog.Inventory.Add(new Item { Name = ItemName });
        }
        else
        {
            var item = catalog.GetItem(ItemName);
            if (item != null)
                catalog.Inventory.Add(item);
            catalog.RefreshUI();
        }

        enabled = false;
    }
}
