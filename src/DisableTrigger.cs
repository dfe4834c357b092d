/*
 * Deactivates every listed object when the player enters, then disables the trigger itself.
 */
using UnityEngine;

public class DisableTrigger : Trigger
{
    [Header("Disable Settings")]
    [SerializeField] private GameObject[] m_ObjectsToDisable;

    public override void TriggerAction()
    {
        TriggerObjectDisable();
        base.TriggerAction();
    }

    private void TriggerObjectDisable()
    {
        // With no list set, nothing is hidden, but the base still deactivates the trigger.
        if (m_ObjectsToDisable == null || m_ObjectsToDisable.Length == 0)
        {
            return;
        }

        foreach (GameObject objectToDisable in m_ObjectsToDisable)
        {
            objectToDisable.SetActive(false);
        }
    }
}
