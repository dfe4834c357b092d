/*
 * Picking this up marks the flashlight found, enables its inventory UI slot, starts the show
 * sequence, and then defers to the base pickup.
 */
using UnityEngine;

public class FlashlightPickup : Pickup
{
    [Header("Flashlight Settings")]
    [SerializeField] private int m_ItemIndex = 1;

    public override void PickUp()
    {
        InventoryManager.Instance.FlashlightFound = true;
        InventoryManager.Instance.EnableItemsUI(m_ItemIndex);
        InventoryManager.Instance.Flashlight.ToggleFlashlight();

        base.PickUp();
    }
}
