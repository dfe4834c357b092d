using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Manages the enemy's AI behavior, including movement, attacking, and animation updates.
/// </summary>
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Movement, attack and walk animation are driven from the animator's layer-0 state each frame.
    /// </summary>
    [Header("Settings")]
    [SerializeField] private bool m_CanMove;

    [Header("Enemy Transform Settings")]
    [SerializeField] private float m_StoppingDistance = 4f;
    [SerializeField] private float m_AngularSpeed = 720f;
    [SerializeField] private float m_MinMagnitude = 0.1f;

    [Header("AI Settings")]
    [SerializeField] private Transform m_Player;
    [SerializeField] private NavMeshAgent m_Agent;
    [SerializeField] private bool m_IsAttacking;

    [Header("Animations")]
    [SerializeField] private Animator m_Animator;
    [SerializeField] private string m_WalkBoolName = "Walk";
    [SerializeField] private string m_AttackTriggerName = "Attack";
    [SerializeField] private string m_HitTriggerName = "Hit";
    [SerializeField] private string m_DeadTriggerName = "Dead";

    /// <summary>
    /// Gets or sets a value indicating whether the enemy can move.
    /// </summary>
    public bool CanMove
    {
        get => m_CanMove;
        set => m_CanMove = value;
    }

    /// <summary>
    /// Gets a value indicating whether the enemy is currently hit.
    /// </summary>
    public bool IsHit { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the enemy is dead.
    /// </summary>
    public bool IsDead { get; private set; }

    /// <summary>
    /// Called when the script instance is being enabled.
    /// </summary>
    private void OnEnable()
    {
        IsDead = false;
        IsHit = false;
        m_IsAttacking = false;
        m_CanMove = true;
    }

    /// <summary>
    /// Called on the first frame when the script is enabled.
    /// </summary>
    private void Start()
    {
        // Stop early if the player gets near
        m_Agent.stoppingDistance = m_StoppingDistance;
        // Let NavMeshAgent handle rotation
        m_Agent.updateRotation = true;
        m_Agent.angularSpeed = m_AngularSpeed;
    }

    /// <summary>
    /// Called once per frame to update animation states, AI behavior, and animations.
    /// </summary>
    private void Update()
    {
        // States are read first so the AI stops the agent on the same frame a hit or death
        // animation becomes active.
        UpdateAnimationStates();
        AIBehaviour();
        UpdateAnimations();
    }

    /// <summary>
    /// Updates the current animation states (hit, dead) based on the animator's current state.
    /// </summary>
    private void UpdateAnimationStates()
    {
        if (m_Animator == null) return;

        // State names must match the trigger names in the Animator controller; otherwise IsHit and
        // IsDead never become true.
        IsHit = m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_HitTriggerName);
        IsDead = m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_DeadTriggerName);
    }

    /// <summary>
    /// Manages the AI behavior, including movement towards the player and attacking when in range.
    /// </summary>
    private void AIBehaviour()
    {
        // Stop NavMeshAgent if dead or hit
        if (IsDead || IsHit)
        {
            // While in the hit or death state the agent stays stopped and no attack trigger is
            // set.
            m_Agent.isStopped = true;
            return;
        }

        if (!m_CanMove)
        {
            m_Agent.isStopped = true;
            return;
        }

        // With no player assigned the agent keeps its last stopped or moving state.
        if (m_Player == null) return;

        // Move toward player until within stopping distance, then attack
        if (Vector3.Distance(transform.position, m_Player.position) > m_StoppingDistance)
        {
            m_Agent.isStopped = false;
            m_Agent.SetDestination(m_Player.position);
        }
        else
        {
            m_Agent.isStopped = true;
            if (m_Animator != null)
            {
                // The trigger is set every frame while in range; the Animator consumes it when the
                // attack state can start.
                m_Animator.SetTrigger(m_AttackTriggerName);
            }
        }
    }
    /// <summary>
    /// Updates animations based on the current state and movement.
    /// </summary>
    private void UpdateAnimations()
    {
        if (m_Animator == null) return;

        // Check if currently attacking
        m_IsAttacking = m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_AttackTriggerName);

        // Velocity under m_MinMagnitude counts as idle, so small drift at the stop point does not
        // play the walk cycle.
        bool isWalking = !IsDead
            && !IsHit
            && !m_IsAttacking
            && (m_Agent.velocity.magnitude > m_MinMagnitude);

        m_Animator.SetBool(m_WalkBoolName, isWalking);
    }

    #region Public Animation Methods

    /// <summary>
    /// Triggers the enemy's hit animation.
    /// </summary>
    public void TriggerHit()
    {
        if (m_Animator != null && !IsDead)
        {
            m_Animator.SetTrigger(m_HitTriggerName);
            // Override any walk or attack triggers
            m_Animator.SetBool(m_WalkBoolName, false);
            // Clears a pending attack so the hit reaction is not followed at once by a queued
            // attack.
            m_Animator.ResetTrigger(m_AttackTriggerName);
        }
    }

    /// <summary>
    /// Triggers the enemy's death animation.
    /// </summary>
    public void TriggerDeath()
    {
        if (m_Animator != null)
        {
            m_Animator.SetTrigger(m_DeadTriggerName);
            m_Animator.SetBool(m_WalkBoolName, false);
            m_Animator.ResetTrigger(m_AttackTriggerName);
            m_Animator.ResetTrigger(m_HitTriggerName);

            // Movement stops only when an animator exists; without one the enemy keeps chasing
            // after death.
            m_CanMove = false;
        }
    }
    #endregion

    /// <summary>
    /// Called when the script instance is being disabled.
    /// </summary>
    private void OnDisable()
    {
        // Clearing triggers on disable stops a leftover Attack, Hit or Dead trigger from firing
        // when a pooled enemy is enabled again.
        ResetAnimatorStates();
    }

    /// <summary>
    /// Resets the animator's boolean and trigger parameters to their default states.
    /// </summary>
    private void ResetAnimatorStates()
    {
        if (m_Animator == null) return;

        m_Animator.SetBool(m_WalkBoolName, false);
        m_Animator.ResetTrigger(m_AttackTriggerName);
        m_Animator.ResetTrigger(m_HitTriggerName);
        m_Animator.ResetTrigger(m_DeadTriggerName);
    }
}
