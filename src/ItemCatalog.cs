/*
 * Holds every known Item in List and the player's items in Inventory. Names starting with '*' are
 * hidden flags: they are looked up in Inventory and never shown. RefreshUI rebuilds the inventory
 * panel with one prefab instance per visible item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ItemCatalog : MonoBehaviour
{
    public GameObject InvPanel;
    public GameObject ItemPrefab;
    public Item[] List;

    public List<Item> Inventory
    {
        get;
        private set;
    }

    private void Start()
    {
        Inventory = new List<Item>();
        RefreshUI();
    }

    public Item GetItem(string name)
    {
        // Example: "*key" is searched for in Inventory, while "Key" is searched for in List.
        if (name != string.Empty && name[0] == '*')
            return Inventory.FirstOrDefault(i => i.Name == name);

        return List.FirstOrDefault(i => i.Name == name);
    }

    public void RefreshUI()
    {
        RectTransform rect = InvPanel.GetComponent<RectTransform>();
        for (int i = 0; i < rect.childCount; ++i)
            Destroy(rect.GetChild(i).gameObject);

        var list = Inventory.Where(i => i.Name[0] != '*');
        // The panel is hidden while no visible item is held.
        InvPanel.SetActive(list.Count() > 0);
        foreach (var item in list)
        {
            GameObject go = Instantiate(ItemPrefab) as GameObject;
            go.GetComponent<Image>().sprite = item.Sprite;
            go.GetComponent<RectTransform>().SetParent(rect, false);
        }
    }
}

[Serializable]
public class Item
{
    public string Name;
    public Sprite Sprite;
}
