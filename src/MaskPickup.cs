/*
 * On first contact, marks the mask as found and puts it on through the MaskHandler, then runs a
 * coroutine. After a delay the coroutine shows the mask UI, can spawn the first enemy and sets
 * door animator bools. It then hides the mesh and collider and runs the base pickup for sound and
 * saving. After a second delay it shows a tutorial and deactivates the object.
 */
using System.Collections;
using UnityEngine;

public class MaskPickup : Pickup
{
    [Header("Mask Settings")] 
    [SerializeField] private int m_MaskIndex;
    [SerializeField] private bool m_MustSpawnMonster; 
    [SerializeField] private Animator[] m_DoorsToOpen;
    [SerializeField] private Animator[] m_DoorsToClose;
    
    [SerializeField] private float m_UIWaitTime = 0.6f;
    [SerializeField] private string m_DoorBoolName = "Open";
    private bool canInteract;

    private void Start()
    {
        canInteract = true;
    }

    public override void PickUp()
    {
        if (!canInteract)
            return;

        // The object stays active while the coroutine runs, so this flag stops a second trigger
        // from repeating the pickup.
        canInteract = false;

        InventoryManager.Instance.MasksFound[m_MaskIndex] = true;
        // ToggleMask flips state and turns every other mask off, so this puts the mask on unless
        // its slot was already marked on.
        InventoryManager.Instance.MaskHandler.ToggleMask(m_MaskIndex);

        StartCoroutine(WaitForMaskUI());
    }

    IEnumerator WaitForMaskUI()
    {
        yield return new WaitForSeconds(m_UIWaitTime);
        InventoryManager.Instance.EnableMaskUI(m_MaskIndex);

        if (m_MustSpawnMonster)
        {
            EnemyManager.Instance.FirstEnemySpawn();
        }

        if (m_DoorsToOpen != null && m_DoorsToOpen.Length > 0)
        {
            foreach (var door in m_DoorsToOpen)
            {
                door.SetBool(m_DoorBoolName, true);
            }
        }

        if (m_DoorsToClose != null && m_DoorsToClose.Length > 0)
        {
            foreach (var door in m_DoorsToClose)
            {
                door.SetBool(m_DoorBoolName, false);
            }
        }

        // The pickup is made invisible and untouchable while staying active, because deactivating
        // the GameObject would stop this coroutine.
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<Collider>().enabled = false;

        // Keeps base.PickUp from deactivating the object, which would end the coroutine before the
        // tutorial step below.
        DontDisable = true;

        // For Audio
        base.PickUp();

        yield return new WaitForSeconds(m_UIWaitTime);
        TutorialManager.Instance.EnableTutorialUI(m_MaskIndex);
        gameObject.SetActive(false);
    }
}
