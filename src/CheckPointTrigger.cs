/*
 * Runs a checkpoint: it activates one door list, closes another, marks itself current, saves
 * progress through SaveManager and SaveSystem, and shows the save image. If the enemy is active,
 * it waits before despawning the enemy at its current position, and only then disables itself.
 */
using System.Collections;
using UnityEngine;

public class CheckPointTrigger : Trigger
{
    [Header("CheckPoint Settings")]
    [SerializeField] private bool m_CurrentCheckpoint;
    [SerializeField] private GameObject m_SaveImage;
    [SerializeField] private GameObject[] m_DoorsToEnable;
    [SerializeField] private Animator[] m_DoorsToClose;
    [SerializeField] private string m_DoorBoolName = "Open";
    [SerializeField] private float m_MonsterDespawnTime = 1f;

    public bool CurrentCheckpoint { get => m_CurrentCheckpoint; set => m_CurrentCheckpoint = value; }

    public override void TriggerAction()
    {
        // Null or empty door arrays are skipped, so either list may be left unset in the
        // inspector.
        if (m_DoorsToEnable != null && m_DoorsToEnable.Length != 0)
        {
            foreach (GameObject door in m_DoorsToEnable)
            {
                door.SetActive(true);
            }
        }

        if (m_DoorsToClose != null && m_DoorsToClose.Length != 0)
        {
            foreach (Animator door in m_DoorsToClose)
            {
                // Setting the bool false closes the door; the parameter name defaults to "Open".
                door.SetBool(m_DoorBoolName, false);
            }
        }

        SetCurrentCheckpoint();

        if (EnemyManager.Instance.EnemyActive)
        {
            // The base call moves into the coroutine because deactivating this GameObject now
            // would stop the coroutine before the enemy despawns.
            StartCoroutine(WaitForMonsterDespawn());
        }
        else
        {
            base.TriggerAction();
        }
    }

    private void SetCurrentCheckpoint()
    {
        SaveManager.Instance.UpdateCheckPoints(this);
        CurrentCheckpoint = true;
        // The key is the GameObject name, so each checkpoint object needs a distinct name to get
        // its own saved entry.
        SaveSystem.Save(this.name, 1);
        SaveManager.Instance.SavePickups();
        SaveManager.Instance.SaveTriggers();
        SaveManager.Instance.SavePlayerStats();
        SaveManager.Instance.SaveEnemyStats();
        m_SaveImage.SetActive(true);
    }

    private IEnumerator WaitForMonsterDespawn()
    {
        yield return new WaitForSeconds(m_MonsterDespawnTime);
        EnemyManager.Instance.ActivateEnemy(false, EnemyManager.Instance.EnemyObject.transform.position);

        base.TriggerAction();
    }
}
