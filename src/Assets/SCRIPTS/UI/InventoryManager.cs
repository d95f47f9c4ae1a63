/*
 * Keeps one stack per slot button in item and count arrays sized in Awake, which must run before
 * Add, plus one stack held on the cursor. Clicking a slot swaps its stack with the held one.
 * DropHeldItem hands the held stack to the PlayerInventory given earlier through
 * SetPlayerInventory. Each slot change repaints that slot's icon and count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    [Header("Slots")]
    public Button[] slots;

    private Item[] items;
    private int[] counts;
    private Item heldItem;
    private int heldCount;
    private PlayerInventory playerInventory;

    void Awake()
    {
        items = new Item[slots.Length];
        counts = new int[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            int index = i;
            slots[i].onClick.AddListener(() => OnSlotClicked(index));
        }
    }

    public void SetPlayerInventory(PlayerInventory inventory)
    {
        playerInventory = inventory;
    }

    public void Add(Item item, int quantity)
    {
        if (item == null) return;

        // Matching stacks fill first, then empty (null) slots. For example, 12 stone (maxStack 10)
        // added to an empty inventory gives 10 in slot 0 and 2 in slot 1. Any quantity left over
        // with no room is not kept.
        foreach (Item match in new[] { item, null })
        {
            for (int i = 0; i < slots.Length && quantity > 0; i++)
            {
                if (items[i] != match) continue;
                int moved = System.Math.Min(quantity, item.maxStack - counts[i]);
                items[i] = item;
                counts[i] += moved;
                quantity -= moved;
                UpdateSlot(i);
            }
        }
    }

    void OnSlotClicked(int index)
    {
        (heldItem, items[index]) = (items[index], heldItem);
        (heldCount, counts[index]) = (counts[index], heldCount);
        UpdateSlot(index);
    }

    public void DropHeldItem()
    {
        if (heldItem == null) return;

        playerInventory.RequestDropServerRpc(heldItem.itemCode, heldCount, playerInventory.transform.position);
        heldItem = null;
        heldCount = 0;
    }

    void UpdateSlot(int index)
    {
        slots[index].GetComponent<Image>().sprite = items[index]?.icon;
        slots[index].transform.Find("Count").GetComponent<TMP_Text>().text = counts[index] > 0 ? counts[index].ToString() : "";
    }
}
