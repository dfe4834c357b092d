/*
 * Moves a held item in a walking bob while the player moves on the ground. A timer, advanced by
 * the frequency and a crouch or run multiplier, drives a sine sideways offset and an
 * absolute-cosine upward offset around the starting local position, eased in with Lerp. When the
 * player stops or leaves the ground, the item eases back to the start. GameManager and Flashlight
 * switch it through CanBob, and the bob size can be reduced and restored.
 */
using UnityEngine;

public class ItemBob : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private bool m_CanBob;
    public bool CanBob
    {
        get { return m_CanBob; }
        set { m_CanBob = value; }
    }

    [Header("Bob Settings")]
    [SerializeField] private float m_BobFrequency = 6f;
    [SerializeField] private float m_BobHorizontalAmount = 0.05f;
    [SerializeField] private float m_BobVerticalAmount = 0.05f;
    [SerializeField] private float m_BobSmooth = 10f;
    [SerializeField] private float m_BobMultiplier = 5f;

    /// <summary>
    /// Phase in radians. It is reset to 0 whenever the player stops, so each walk starts the cycle
    /// from the same point.
    /// </summary>
    float timer;

    [Header("Run Multiplier")]
    [SerializeField] private float m_RunMultiplier = 1.4f;
    [SerializeField] private float m_CrouchMultiplier = 0.5f;


    [Header("References")]
    [SerializeField] private PlayerController player;

    Vector3 startLocalPos;

    /// <summary>
    /// The inspector amounts are saved in Start, so the decrease and increase methods always scale
    /// from the original values and repeated calls do not compound.
    /// </summary>
    float baseHorizontalBob;
    float baseVerticalBob;

    void Start()
    {
        startLocalPos = transform.localPosition;

        baseHorizontalBob = m_BobHorizontalAmount;
        baseVerticalBob = m_BobVerticalAmount;
    }

    void Update()
    {
        if (m_CanBob)
        {
            HandleBob();
        }
    }

    void HandleBob()
    {
        // Si el jugador no se está moviendo, volvemos a la posición base
        if (!player.IsMoving || !player.IsGrounded)
        {
            // The reset also runs while the player is airborne, so jumping lets the item settle
            // back toward rest.
            timer = 0f;
            transform.localPosition = Vector3.Lerp(transform.localPosition, startLocalPos, Time.deltaTime * m_BobSmooth);
            return;
        }

        // Velocidad del bob según el estado del jugador
        float multiplier = 1f;

        // Crouching takes precedence over running. For example, a frequency of 6 while running
        // gives 6 × 1.4 = 8.4 radians per second.
        if (player.IsCrouching)
        {
            multiplier = m_CrouchMultiplier;
        }
        else if (player.CurrentSpeed >= player.RunSpeed)
        {
            multiplier = m_RunMultiplier;
        }

        // Calcular el movimiento del bob
        timer += Time.deltaTime * m_BobFrequency * multiplier;

        float bobHorizontal = Mathf.Sin(timer) * m_BobHorizontalAmount;
        // Abs keeps the vertical offset at or above rest height and gives two up-and-down bumps
        // per sideways swing.
        float bobVertical = Mathf.Abs(Mathf.Cos(timer)) * m_BobVerticalAmount;

        // Aplicar posición con suavizado
        Vector3 targetPos = startLocalPos + new Vector3(bobHorizontal, bobVertical, 0f);
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * m_BobSmooth);
    }

    //Detect Death
    public void DecreaseBobAmount()
    {
        // For example, a base of 0.05 divided by m_BobMultiplier 5 gives 0.01.
        m_BobHorizontalAmount = baseHorizontalBob / m_BobMultiplier;
        m_BobVerticalAmount = baseVerticalBob / m_BobMultiplier;
    }

    public void IncreaseBobAmount()
    {
        m_BobHorizontalAmount = baseHorizontalBob;
        m_BobVerticalAmount = baseVerticalBob;
    }
}
