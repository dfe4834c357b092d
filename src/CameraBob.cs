/*
 * Each frame while bobbing is on, moves this object's local position along a sway path around the
 * position saved at Start. The path is driven by an accumulated timer, and the player controller's
 * movement state and the weapon's aiming state set how fast the timer runs. When the player stops
 * or leaves the ground, the timer resets and the object eases back to its saved position.
 */
using UnityEngine;

public class CameraBob : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private bool m_CanBob;

    [Header("References")]
    [SerializeField] private PlayerController m_PlayerController;
    [SerializeField] private Weapon m_Weapon;

    [Header("Bob Settings")]
    [SerializeField] private float m_BobFrequency = 8f;
    [SerializeField] private float m_BobVerticalAmount = 0.03f;
    [SerializeField] private float m_BobHorizontalAmount = 0.02f;
    [SerializeField] private float m_BobSmooth = 12f;

    [Header("Multipliers")]
    [SerializeField] private float m_RunMultiplier = 1.3f;
    [SerializeField] private float m_CrouchMultiplier = 0.5f;
    [SerializeField] private float m_AimMultiplier = 0.2f;



    private Vector3 startLocalPos;
    private float timer = 0f;

    public bool CanBob { get => m_CanBob; set => m_CanBob = value; }



    private void Start()
    {
        // Captured once, so every offset and the return both use this local position.
        startLocalPos = transform.localPosition;
    }

    private void Update()
    {
        if (m_CanBob)
        {
            HandleBob();
        }
    }

    private void HandleBob()
    {
        if (!m_PlayerController.IsMoving || !m_PlayerController.IsGrounded)
        {
            // Resetting makes the next bob restart its horizontal sway at Sin(0) = 0.
            timer = 0f;
            ReturnToCenter();
            return;
        }

        // Calculate speed multipliers
        float multiplier = 1f;

        // Crouching takes priority over running; aiming then scales either, e.g. running while
        // aiming gives 1.3 * 0.2 = 0.26.
        if (m_PlayerController.IsCrouching)
        {
            multiplier = m_CrouchMultiplier;
        }
        else if (m_PlayerController.CurrentSpeed >= m_PlayerController.RunSpeed)
        {
            multiplier = m_RunMultiplier;
        }

        if (m_Weapon != null && m_Weapon.IsAiming)
        {
            multiplier *= m_AimMultiplier;
        }

        // Advance timer
        timer += Time.deltaTime * m_BobFrequency * multiplier;

        // Calculate sinusoidal offsets
        float bobX = Mathf.Sin(timer) * m_BobHorizontalAmount;
        // Abs folds Cos into a period of pi, so the vertical offset never goes below the start and
        // bumps twice per horizontal sway cycle.
        float bobY = Mathf.Abs(Mathf.Cos(timer)) * m_BobVerticalAmount;

        Vector3 targetLocalPos = startLocalPos + new Vector3(bobX, bobY, 0f);

        // Smooth interpolation
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetLocalPos, Time.deltaTime * m_BobSmooth);
    }

    private void ReturnToCenter()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, startLocalPos, Time.deltaTime * m_BobSmooth);
    }
}
