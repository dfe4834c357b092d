/*
 * Offsets a held item from its starting local position against mouse movement each frame while
 * CanSway is set, with each axis clamped and the motion eased by Lerp.
 */
using UnityEngine;

public class ItemSway : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private bool m_CanSway;
    public bool CanSway
    {
        get { return m_CanSway; }
        set { m_CanSway = value; }
    }

    [Header("Sway Settings")]
    [SerializeField] private float m_SwayAmountX = 0.05f;
    [SerializeField] private float m_SwayAmountY = 0.03f;
    [SerializeField] private float m_MaxSwayAmountX = 0.1f;
    [SerializeField] private float m_MaxSwayAmountY = 0.07f;
    [SerializeField] private float m_SwaySmooth = 8f;

    [Header("Input")]
    [SerializeField] private string m_MouseX = "Mouse X";
    [SerializeField] private string m_MouseY = "Mouse Y";


    Vector3 startLocalPos; // posición base del WeaponHolder

    void Start()
    {
        startLocalPos = transform.localPosition;
    }

    void Update()
    {
        if (m_CanSway)
        {
            HandleSway();
        }
    }

    void HandleSway()
    {
        // Inputs de ratón
        float mouseX = Input.GetAxis(m_MouseX);
        float mouseY = Input.GetAxis(m_MouseY);

        // Cálculo del sway
        float moveX = Mathf.Clamp(-mouseX * m_SwayAmountX, -m_MaxSwayAmountX, m_MaxSwayAmountX);
        // Both axes are negated so the item moves opposite to the mouse. For example, a Mouse X
        // reading of 3 gives -0.15, which is clamped to -0.1.
        float moveY = Mathf.Clamp(-mouseY * m_SwayAmountY, -m_MaxSwayAmountY, m_MaxSwayAmountY);

        Vector3 targetPos = startLocalPos + new Vector3(moveX, moveY, 0f);

        // Interpolación
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * m_SwaySmooth);
    }

    /// <summary>
    /// Snaps straight back with no easing. It does not clear CanSway, so sway resumes next frame if
    /// it is still enabled.
    /// </summary>
    public void ResetSway()
    {
        transform.localPosition = startLocalPos;
    }
}
