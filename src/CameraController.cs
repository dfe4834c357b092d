/*
 * Turns the camera from combined mouse and right-stick input. Pitch is accumulated, clamped and
 * applied to this transform. Yaw turns the player body instead.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public enum YAxisInversion
    {
        Normal,
        Inverted
    }


    [Header("Rotation Settings")]
    [SerializeField] private bool m_CanRotate;
    [SerializeField] private float m_MinVerticalAngle = -90f;
    [SerializeField] private float m_MaxVerticalAngle = 90f;
    [SerializeField] private YAxisInversion m_YAxisInversion;

    [Header("Mouse Settings")]
    [SerializeField] private float m_MouseSensitivity = 2f;

    [Header("Controller Settings")]
    [SerializeField] private float m_ControllerSensitivity = 100f;

    [Header("Input")]
    [SerializeField] private string m_MouseX = "Mouse X";
    [SerializeField] private string m_MouseY = "Mouse Y";
    [SerializeField] private string m_RightStickX = "Right Stick X";
    [SerializeField] private string m_RightStickY = "Right Stick Y";

    [Header("References")]
    [SerializeField] private GameObject m_Player;

    private Transform playerBody;
    private float xRotation = 0f;

    public bool CanRotate { get => m_CanRotate; set => m_CanRotate = value; }



    private void Start()
    {
        playerBody = m_Player.transform;
    }

    private void Update()
    {
        if (m_CanRotate)
        {
            Rotation();
        }
    }

    private void Rotation()
    {
        float mouseX = Input.GetAxis(m_MouseX);
        float mouseY = Input.GetAxis(m_MouseY);

        float rightX = Input.GetAxis(m_RightStickX);
        float rightY = Input.GetAxis(m_RightStickY);

        // Mouse axes are added without deltaTime scaling, while the stick is scaled to degrees per
        // second: a full stick at sensitivity 100 and 60 fps turns about 1.67 degrees per frame.
        float rotX = mouseX * m_MouseSensitivity + rightX * m_ControllerSensitivity * Time.deltaTime;
        float rotY = mouseY * m_MouseSensitivity + rightY * m_ControllerSensitivity * Time.deltaTime;

        if (m_YAxisInversion == YAxisInversion.Inverted)
        {
            rotY = -rotY;
        }

        // Subtracting makes positive upward input lower the Euler X angle, which pitches the view
        // up.
        xRotation -= rotY;
        // Clamping the stored angle, not only the applied rotation, keeps extra input past a limit
        // from building up.
        xRotation = Mathf.Clamp(xRotation, m_MinVerticalAngle, m_MaxVerticalAngle);

        // Sets the whole local rotation, so any Y or Z local rotation on this object is replaced
        // each frame.
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        if (playerBody != null)
            playerBody.Rotate(Vector3.up * rotX);
    }
}
