using System.Collections;
using UnityEngine;

/// <summary>
/// Enemies are reused: OnEnable resets state so a pooled enemy can be activated again after dying.
/// </summary>
public class Enemy : MonoBehaviour
{
    [Header("Death Settings")]
    [SerializeField] private bool m_Dead;
    [SerializeField] private GameObject m_EnemyDeathPanel;

    [Header("Enemy Components")]
    [SerializeField] private EnemyController m_Controller;
    [SerializeField] private Collider[] m_Colliders;
    [SerializeField] private Renderer[] m_Renderers;
    [SerializeField] private AudioSource m_3DAudioSource;

    [Header("Weak Points")]
    [SerializeField] private int m_MaxHits = 5;
    private int hits;
    [SerializeField] private float m_DeathDuration = 6f;
    [SerializeField] private float m_DeathEffectTime = 0.2f;

    private void OnEnable()
    {
        Setup();
    }

    /// <summary>
    /// Sets up the enemy when it is enabled.
    /// </summary>
    private void Setup()
    {
        // Reset on every enable, because the same object comes back after its death sequence.
        m_Dead = false;
        hits = 0;

        // If the mask is on, show the enemy’s renderers
        if (InventoryManager.Instance.MaskHandler.IsMaskOn[0])
        {
            foreach (var renderer in m_Renderers)
            {
                renderer.enabled = true;
            }
        }
        else
        {
            foreach (var renderer in m_Renderers)
            {
                renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Called when the weak point is hit by an object.
    /// </summary>
    public void WeakPointHit()
    {
        // Only respond if the relevant mask is on
        if (!InventoryManager.Instance.MaskHandler.IsMaskOn[0]) return;

        hits++;
        print("Hits: " + hits);

        if (m_Controller != null)
        {
            m_Controller.TriggerHit();
        }

        // If we've reached max hits, trigger death
        if (hits >= m_MaxHits)
        {
            WeakPointDestroyed();
        }
    }

    /// <summary>
    /// Initiates the enemy's death sequence.
    /// </summary>
    private void WeakPointDestroyed()
    {
        if (m_Dead) return;

        m_Dead = true;

        if (m_Controller != null)
        {
            m_Controller.TriggerDeath();
        }

        // Disable the first collider (hitbox)
        m_Colliders[0].enabled = false;
        StartCoroutine(WaitForDeath());
    }

    /// <summary>
    /// Coroutine to wait for the enemy's death animation and then deactivate it.
    /// </summary>
    private IEnumerator WaitForDeath()
    {
        // Wait for the death animation
        yield return new WaitForSeconds(m_DeathDuration);

        // Show final "death" panel, wait, then turn off everything
        m_EnemyDeathPanel.SetActive(true);
        // m_DeathEffectTime is split in half around the hide step, so with 0.2 the panel shows 0.1
        // s before and 0.1 s after the enemy vanishes.
        yield return new WaitForSeconds(m_DeathEffectTime / 2f);

        // Disable all colliders except the first
        for (int i = 1; i < m_Colliders.Length; i++)
        {
            m_Colliders[i].enabled = false;
        }

        // Hide renderers
        foreach (var renderer in m_Renderers)
        {
            renderer.enabled = false;
        }

        // Stop the 3D audio
        m_3DAudioSource.Stop();

        yield return new WaitForSeconds(m_DeathEffectTime / 2f);

        m_EnemyDeathPanel.SetActive(false);
        // Finally, bring all colliders back online for future encounters
        foreach(var collider in m_Colliders)
        {
            collider.enabled = true;
        }

        // Let the enemy manager know we are dead
        EnemyManager.Instance.ActivateEnemy(false, transform.position);
    }
}
