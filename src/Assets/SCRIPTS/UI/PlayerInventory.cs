/*
 * Gives each player object an inventory UI and server-side drop handling. On spawn, only the owner
 * creates the inventory canvas under the player, finds its Storage child and links that
 * InventoryManager back to this component. Pressing E then toggles the storage panel and locks
 * movement while the panel is open. Drops go to the server as an RPC that spawns a networked
 * WorldDroppedItem near the given position.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInventory : NetworkBehaviour
{
    [Header("References")]
    public GameObject InventoryUI;

    public GameObject WorldDroppedItemPrefab;

    private GameObject inventoryCanvasInstance;
    private GameObject inventoryMainUI;
    private bool isOpenInventory;
    private InventoryManager inventoryManager;

    public InventoryManager InventoryManager => inventoryManager;

    public override void OnNetworkSpawn()
    {
        if (!IsOwner) return;

        // Parenting the canvas to the player gives each local player one UI, and the UI is
        // destroyed along with the player object.
        inventoryCanvasInstance = Instantiate(InventoryUI, transform);

        Transform invTransform = inventoryCanvasInstance.transform.Find("Storage");
        if (invTransform != null)
        {
            inventoryMainUI = invTransform.gameObject;
            inventoryManager = inventoryMainUI.GetComponent<InventoryManager>();
            // Falls back to any InventoryManager under the canvas when the Storage object has
            // none.
            if (inventoryManager == null)
            {
                inventoryManager = inventoryCanvasInstance.GetComponentInChildren<InventoryManager>();
            }

            inventoryManager.SetPlayerInventory(this);
        }
        else
        {
            Debug.LogError("Inventory object not found in InventoryUI prefab.");
        }
    }

    void Update()
    {
        if (!IsOwner) return;

        if (Input.GetKeyDown(KeyCode.E))
        {
            ToggleInventory();
        }
    }

    /// <summary>
    /// A ServerRpc requires ownership by default, so only the client that owns this player can
    /// request a drop.
    /// </summary>
    [ServerRpc]
    public void RequestDropServerRpc(string itemCode, int quantity, Vector3 position, ServerRpcParams rpcParams = default)
    {
        // Picks a random point within radius 1 of the position on the XY plane, so repeated drops
        // land apart.
        Vector2 offset2D = Random.insideUnitCircle * 1f;
        Vector3 dropPos = position + new Vector3(offset2D.x, offset2D.y, 0);

        GameObject drop = Instantiate(WorldDroppedItemPrefab, dropPos, Quaternion.identity);
        WorldDroppedItem worldItem = drop.GetComponent<WorldDroppedItem>();

        // Setup runs before Spawn, so the initial spawn already carries the code and quantity.
        worldItem.Setup(itemCode, quantity);
        drop.GetComponent<NetworkObject>().Spawn();
    }

    [ServerRpc]
    public void PickupItemServerRpc(NetworkObjectReference itemRef)
    {
        // Does nothing when the reference no longer resolves to a spawned object.
        if (itemRef.TryGet(out NetworkObject netObj))
        {
            WorldDroppedItem worldItem = netObj.GetComponent<WorldDroppedItem>();
            if (worldItem != null)
            {
                Debug.Log($"Picked up {worldItem.Quantity.Value} x {worldItem.ItemCode.Value}");
                netObj.Despawn();
            }
        }
    }


    void ToggleInventory()
    {
        if (inventoryMainUI == null) return;

        // isOpenInventory starts false, so the first E press shows the panel whatever the prefab's
        // active state is.
        isOpenInventory = !isOpenInventory;
        inventoryMainUI.SetActive(isOpenInventory);

        // Disabling PlayerMovement stops its Update and FixedUpdate, which freezes both movement
        // and animation updates while the panel is open.
        PlayerMovement move = GetComponent<PlayerMovement>();
        if (move != null)
            move.enabled = !isOpenInventory;
    }
}
