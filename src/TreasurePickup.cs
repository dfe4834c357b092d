/*
 * Adds its gold to the inventory, refreshes the gold text and the enemy risk, then runs the base
 * pickup.
 */
using UnityEngine;

public class TreasurePickup : Pickup
{
    [Header("Treasure Settings")]
    [SerializeField] int m_GoldAmount = 5;

    public override void PickUp()
    {
        InventoryManager.Instance.TotalGoldAmount += m_GoldAmount;
        InventoryManager.Instance.UpdateGoldText();
        EnemyManager.Instance.UpdateEnemyRisk();
        base.PickUp();
    }
}
