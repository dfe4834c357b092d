/*
 * Base for the level triggers. On the first entry of a Player collider, it registers with
 * SaveManager, except for the Checkpoint type, then runs TriggerAction. Subclasses extend
 * TriggerAction before the base deactivates the object.
 */
using UnityEngine;

public abstract class Trigger : MonoBehaviour
{
    private enum TriggerType { Generic, Checkpoint, Tutorial, Story, Jumpscare, Sound, EndGame, Door, EnemyRisk, Disable }

    [Header("Trigger Settings")]
    [SerializeField] private TriggerType m_TriggerType;

    private bool triggered = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Player>() != null)
        {
            if (triggered)
            {
                return;
            }
            // Set before TriggerAction so further entries do nothing, even when a subclass leaves
            // the object active.
            triggered = true;
            if (m_TriggerType != TriggerType.Checkpoint)
            {
                SaveManager.Instance.UpdateTriggers(this);
            }
            TriggerAction();
        }
    }

    public virtual void TriggerAction()
    {
        this.gameObject.SetActive(false);
    }
}
