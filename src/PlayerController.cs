using UnityEngine;

/// <summary>
/// Moves the player along its facing from the movement axes through the CharacterController, at
/// walk, run or crouch speed; while CanMove is false it stands still.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Movement Settings")]
    [SerializeField] private bool m_CanMove;
    [SerializeField] private float m_WalkSpeed = 3f;
    [SerializeField] private float m_RunSpeed = 5f;
    [SerializeField] private float m_CrouchSpeed = 1.5f;
    [SerializeField] private float m_Gravity = -9.81f;

    [Header("Input")]
    [SerializeField] private string m_HorizontalAxis = "Horizontal";
    [SerializeField] private string m_VerticalAxis = "Vertical";
    [SerializeField] private KeyCode m_RunKey = KeyCode.LeftShift;
    [SerializeField] private KeyCode m_CrouchKey = KeyCode.LeftControl;

    [Header("References")]
    [SerializeField] private CharacterController m_CharacterController;

    public bool CanMove { get => m_CanMove; set => m_CanMove = value; }
    public bool IsMoving { get; private set; }
    public bool IsGrounded { get; private set; }
    public bool IsCrouching { get; private set; }
    public float CurrentSpeed { get; private set; }
    public float RunSpeed => m_RunSpeed;

    float verticalVelocity;

    void Update()
    {
        if (!m_CanMove)
        {
            IsMoving = false;
            return;
        }

        float horizontal = Input.GetAxis(m_HorizontalAxis);
        float vertical = Input.GetAxis(m_VerticalAxis);
        IsMoving = horizontal != 0f || vertical != 0f;

        // Crouching wins over running when both keys are held.
        IsCrouching = Input.GetKey(m_CrouchKey);
        if (IsCrouching)
        {
            CurrentSpeed = m_CrouchSpeed;
        }
        else if (Input.GetKey(m_RunKey))
        {
            CurrentSpeed = m_RunSpeed;
        }
        else
        {
            CurrentSpeed = m_WalkSpeed;
        }

        // A small downward pull while grounded keeps the controller pressed to the floor instead
        // of letting the fall speed build up.
        if (m_CharacterController.isGrounded && verticalVelocity < 0f)
        {
            verticalVelocity = -2f;
        }
        verticalVelocity += m_Gravity * Time.deltaTime;

        Vector3 motion = (transform.right * horizontal + transform.forward * vertical) * CurrentSpeed;
        motion += Vector3.up * verticalVelocity;

        m_CharacterController.Move(motion * Time.deltaTime);
        IsGrounded = m_CharacterController.isGrounded;
    }
}
