/*
 * Clicking the inventory background tells the InventoryManager on the assigned object to drop the
 * item that is currently held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryBackground : MonoBehaviour, IPointerClickHandler
{
    [Header("Inventory manager")]
    public GameObject InventoryManager;
    private InventoryManager manager;

    public void Awake() {
        manager = InventoryManager.GetComponent<InventoryManager>();
        Debug.Log(manager.name);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Nothing happens when the assigned object has no InventoryManager.
        if (manager != null)
        {
            manager.DropHeldItem();
        }
    }
}
