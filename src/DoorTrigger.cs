/*
 * Opens or closes a set of door animators on player entry, as chosen in the inspector, then
 * disables the trigger.
 */
using UnityEngine;

public class DoorTrigger : Trigger
{
    [SerializeField] private string m_DoorBoolName = "Open";

    private enum DoorAction { Open, Close }

    [Header("Door Settings")]
    [SerializeField] private DoorAction m_DoorAction;
    [SerializeField] private Animator[] m_DoorsToOpen;


    public override void TriggerAction()
    {
        TriggerDoorAction();
        base.TriggerAction();
    }

    private void TriggerDoorAction()
    {
        // The same m_DoorsToOpen array is used for both actions; only the bool value written
        // changes (true for Open, false for Close).
        foreach (Animator door in m_DoorsToOpen)
        {
            if (m_DoorAction == DoorAction.Open)
            {
                door.SetBool(m_DoorBoolName, true);
            }
            else
            {
                door.SetBool(m_DoorBoolName, false);
            }
        }
    }
}
