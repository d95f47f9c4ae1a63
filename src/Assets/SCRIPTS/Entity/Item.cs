/*
 * Defines an inventory item asset: a lookup code, display text, an inventory sprite and a world
 * sprite, and a stack limit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InventoryItem", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
    public string itemCode;
    public string itemName;

    [TextArea] public string description;

    public Sprite icon;
    public Sprite worldIcon;

    public int maxStack = 99;
}
