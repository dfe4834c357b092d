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
    }

    /// <summary>
    /// Disables the attack hitbox.
    /// </summary>
    public void DisableHitbox()
    {
        m_AttackCollider.enabled = false;
    }
}
