/*
 * A networked pickup lying in the world. The server sets its item code and quantity through Setup,
 * and every peer shows the matching world sprite when the code arrives or changes. On the server,
 * a collider entering the trigger gives the item to the first InventoryManager found on it, and
 * the pickup is then despawned.
 */
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;

public class WorldDroppedItem : NetworkBehaviour
{
    /// <summary>
    /// A fixed-size string lets the item code be synced as a network variable.
    /// </summary>
    public NetworkVariable<FixedString128Bytes> ItemCode = new NetworkVariable<FixedString128Bytes>();
    public NetworkVariable<int> Quantity = new NetworkVariable<int>();

    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        // Adds a SpriteRenderer if the object lacks one, so UpdateSprite has a renderer to write
        // to.
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }
    }

    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();

        ItemCode.OnValueChanged += (oldVal, newVal) => UpdateSprite(newVal.ToString());
        // Applies the current value directly, because the change callback fires only for later
        // changes.
        UpdateSprite(ItemCode.Value.ToString());
    }

    /// <summary>
    /// Network variables are server-written by default, so this is called on the server;
    /// PlayerInventory calls it before Spawn.
    /// </summary>
    public void Setup(string itemCode, int quantity)
    {
        ItemCode.Value = itemCode;
        Quantity.Value = quantity;
    }

    private void UpdateSprite(string code)
    {
        Item item = ItemDatabase.Instance?.GetItemByCode(code);
        // Keeps the previous sprite when the code has no match or the item has no world icon.
        if (item != null && item.worldIcon != null)
        {
            spriteRenderer.sprite = item.worldIcon;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Cham vao nek");
        // Only the server hands out items, so clients stop here.
        if (!IsServer) return;
        Debug.Log("Cham gan toi");
        InventoryManager inv = collision.GetComponentInChildren<InventoryManager>();
        if (inv != null)
        {
            Debug.Log("Cham vao roi");
            inv.Add(ItemDatabase.Instance?.GetItemByCode(ItemCode.Value.ToString()), Quantity.Value);
            // Despawning right after the add removes the pickup on every peer.
            NetworkObject.Despawn();
        }
    }
}
