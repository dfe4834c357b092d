/*
 * Switches the enemy risk mechanic on or off and updates the enemy spawn points through
 * EnemyManager, then disables the trigger.
 */
using UnityEngine;

public class EnemyRiskTrigger : Trigger
{
    [Header("Enemy Risk Settings")]
    [SerializeField] private bool m_EnableEnemyRisk;
    [SerializeField] private bool m_mustActivateSpawnGroup;
    [SerializeField] private Transform[] m_NewSpawnPoints;

    public override void TriggerAction()
    {
        TriggerEnemyRiskAction();
        base.TriggerAction();
    }

    private void TriggerEnemyRiskAction()
    {
        EnemyManager.Instance.EnemyRiskActive = m_EnableEnemyRisk;
        // Enabling only refreshes the risk UI, while disabling also resets the accumulated risk
        // before hiding the UI.
        if (m_EnableEnemyRisk)
        {
            EnemyManager.Instance.UpdateEnemyRiskUI();
        }
        else
        {
            EnemyManager.Instance.ResetEnemyRisk();
            EnemyManager.Instance.HideEnemyRiskUI();
        }

        // Without a spawn group, the existing spawn points are cleared rather than kept.
        if (m_mustActivateSpawnGroup)
        {
            EnemyManager.Instance.SetSpawnPoints(m_NewSpawnPoints);
        }
        else
        {
            EnemyManager.Instance.ClearSpawnPoints();

        }

    }
}
