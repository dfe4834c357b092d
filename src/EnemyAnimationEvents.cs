using UnityEngine;

/// <summary>
/// Manages animation events related to the enemy's attack, enabling and disabling the attack hitbox.
/// </summary>
public class EnemyAnimationEvents : MonoBehaviour
{
    [Header("Attack Events")]
    [SerializeField] private Collider m_AttackCollider;

    /// <summary>
    /// Enables the attack hitbox.
    /// </summary>
    public void EnableHitbox()
    {
        m_AttackCollider.enabled = true;

        // Restarting the hitbox script runs its OnEnable, which re-arms it for this swing.
        Behaviour hitbox = m_AttackCollider.GetComponent<EnemyAttackHitbox>();
        hitbox.enabled = false;
        hitbox.enabled = true;
    }

    /// <summary>
    /// Disables the attack hitbox.
    /// </summary>
    public void DisableHitbox()
    {
        m_AttackCollider.enabled = false;
    }
}
