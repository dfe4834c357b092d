/*
 * Counts hits and, once they reach the limit, runs death once. Death blocks pausing, turns off the
 * listed components and objects, and starts the death animators. It then schedules two independent
 * timers: one notifies the held weapon and flashlight, the other reports defeat to the game
 * manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    [Header("Player Settings")]
    [SerializeField] private bool m_Dead = false;

    [Header("Death Settings")]
    [SerializeField] private int m_MaxHits = 1;
    [SerializeField] private float m_DisableItemsTime = 0.66f;
    [SerializeField] private float m_DeathTime = 2f;


    [Header("Player Components")]
    [SerializeField] private Behaviour[] m_BehavioursToDisable;
    [SerializeField] private GameObject[] m_ObjectsToDisable;
    [SerializeField] private GameObject[] m_PostProcessMasks;
    [SerializeField] private Animator m_CameraAnimator;

    private int hits;



    private void Start()
    {
        hits = 0;
    }

    public void Hit()
    {
        hits++;

        print("HIT!");

        // Hits keep counting after death, so this can call Death repeatedly.
        if (hits >= m_MaxHits)
            Death();
    }

    private void Death()
    {
        // Stops later hits from repeating the shutdown and restarting the coroutines; setting this
        // true in the inspector blocks death entirely.
        if (m_Dead)
            return;

        m_Dead = true;

        GameManager.Instance.CanPause = false;

        foreach (Behaviour item in m_BehavioursToDisable)
            item.enabled = false;

        foreach (GameObject item in m_ObjectsToDisable)
            item.SetActive(false);

        foreach (GameObject item in m_PostProcessMasks)
        {
            // Only masks whose own active flag is set get their animator turned on.
            if (item.activeSelf)
                item.GetComponent<Animator>().enabled = true;
        }

        m_CameraAnimator.enabled = true;

        // Both coroutines start together, so with the defaults the items are notified at 0.66 s
        // and defeat follows at 2 s.
        StartCoroutine(DisableItemsWithDelay());

        StartCoroutine(DeathCoroutine());
    }

    private IEnumerator DisableItemsWithDelay()
    {
        yield return new WaitForSeconds(m_DisableItemsTime);

        InventoryManager.Instance.Weapon?.OnPlayerDeath();
        InventoryManager.Instance.Flashlight?.OnPlayerDeath();
    }

    private IEnumerator DeathCoroutine()
    {
        yield return new WaitForSeconds(m_DeathTime);

        GameManager.Instance.Defeat();
    }



    private void Update()
    {
        
    }
}
