using UnityEngine;

/// <summary>
/// Represents the attack hitbox for an enemy, handling collision with the player to trigger damage.
/// </summary>
public class EnemyAttackHitbox : MonoBehaviour
{
    [Header("Settings")]
    private bool hasHit = false;

    /// <summary>
    /// Called when the hitbox is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Re-arms the hitbox each time the animation event enables its collider, allowing one hit
        // per attack swing.
        hasHit = false;
    }

    /// <summary>
    /// Detects collisions with other colliders and triggers damage if applicable.
    /// </summary>
    /// <param name="other">The collider that triggered the event.</param>
    private void OnTriggerEnter(Collider other)
    {
        // Blocks repeated damage when several player colliders or re-entries trigger during one
        // swing.
        if (hasHit) return;

        Player player = other.GetComponent<Player>();
        if (player != null)
        {
            hasHit = true;
            player.Hit();
        }
    }
}
