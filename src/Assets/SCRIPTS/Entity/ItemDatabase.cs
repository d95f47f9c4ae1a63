/*
 * Keeps one scene-wide instance that indexes its assigned item assets by code when it awakes, so
 * other scripts can turn a code string into its Item. A later duplicate instance destroys its own
 * game object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDatabase : MonoBehaviour
{
    [Header("All items")] public Item[] allItems;

    private Dictionary<string, Item> itemsByCode;

    public static ItemDatabase Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        itemsByCode = new Dictionary<string, Item>();

        foreach (Item item in allItems)
        {
            // When two items share a code, the later array entry replaces the earlier one.
            itemsByCode[item.itemCode] = item;
        }
    }

    public Item GetItemByCode(string code)
    {
        // TryGetValue leaves item null when the code is absent, so callers get null for unknown
        // codes.
        itemsByCode.TryGetValue(code, out Item item);
        return item;
    }
}
