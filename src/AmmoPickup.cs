/*
 * Moves ammo from this pickup into the inventory weapon's reserve, up to the reserve cap, and
 * keeps any leftover in the pickup for a later pickup.
 */
using UnityEngine;

public class AmmoPickup : Pickup
{
    [Header("Ammo Settings")]
    [SerializeField] private int m_Amount = 10;

    public override void PickUp()
    {
        Weapon weapon = InventoryManager.Instance.Weapon;

        if (weapon.CurrentReserveAmmo >= weapon.MaxReserveAmmo)
            return;

        // Takes whichever is smaller, the room left in the reserve or this pickup's stock. For
        // example, a reserve of 25 out of 30 with a stock of 10 moves 5 and leaves 5 here.
        int amountToPickup = Mathf.Min(weapon.MaxReserveAmmo - weapon.CurrentReserveAmmo, m_Amount);

        weapon.AddReserveAmmo(amountToPickup);
        InventoryManager.Instance.UpdateAmmoTexts();

        m_Amount -= amountToPickup;

        if (m_Amount <= 0)
        {
            base.PickUp();
        }
        else
        {
            PlaySound();
        }
    }
}
