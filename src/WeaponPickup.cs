/*
 * Marks the weapon as found, shows its item UI, fills the magazine and refreshes the ammo text. It
 * then shows the weapon and can open a tutorial before the base pickup runs.
 */
using UnityEngine;

public class WeaponPickup : Pickup
{
    [Header("Weapon Settings")]
    [SerializeField] int m_ItemIndex = 2;
    [SerializeField] int m_TutorialIndex = 3;
    [SerializeField] bool m_ShowTutorial;

    public override void PickUp()
    {
        InventoryManager.Instance.WeaponFound = true;
        InventoryManager.Instance.EnableItemsUI(m_ItemIndex);

        InventoryManager.Instance.Weapon.CurrentAmmoInMagazine = InventoryManager.Instance.Weapon.MaxAmmoInMagazine;

        InventoryManager.Instance.UpdateAmmoTexts();

        // The weapon starts hidden, so this toggle shows it. Its coroutine runs on the Weapon
        // object, so the base pickup deactivating this object does not stop it.
        InventoryManager.Instance.Weapon.ToggleWeapon();

        if (m_ShowTutorial)
            TutorialManager.Instance.EnableTutorialUI(m_TutorialIndex);

        base.PickUp();
    }
}
