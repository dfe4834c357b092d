/*
 * Moves the weapon between a hip pose and an aim pose, and the camera between two fields of view.
 * StartAim, EndAim and ForceReset only set targets or snap values. Update, while CanAim is true,
 * eases position, FOV and the weapon body's local rotation toward those targets every frame.
 */
using UnityEngine;

public class WeaponAim : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] bool m_CanAim;

    [Header("Transforms")]
    [SerializeField] Transform m_HipTransform;
    [SerializeField] Transform m_AimTransform;
    Vector3 targetPos;

    [Header("Camera FOV")]
    [SerializeField] Camera m_WorldCamera;
    [SerializeField] float m_HipFOV = 75f;
    [SerializeField] float m_AimFOV = 60f;
    float targetFOV;

    [Header("Aim Settings")]
    [SerializeField] float m_AimSpeed = 18f;

    [Header("Weapon Rotation")]
    [SerializeField] Transform m_WeaponBody;
    Quaternion m_DefaultLocalRotation;
    Quaternion m_TargetRotation;


    public bool CanAim { get => m_CanAim; set => m_CanAim = value; }

    void Start()
    {
        // The weapon starts at the hip pose, with the position target matching so nothing moves
        // until aiming starts.
        transform.localPosition = m_HipTransform.localPosition;
        targetPos = transform.localPosition;

        // The FOV target starts at the camera's current value, not m_HipFOV, so the FOV is
        // unchanged until the first StartAim or EndAim.
        if (m_WorldCamera != null)
            targetFOV = m_WorldCamera.fieldOfView;

        if (m_WeaponBody != null)
        { 
            m_DefaultLocalRotation = m_WeaponBody.localRotation;
            m_TargetRotation = m_DefaultLocalRotation;
        }
    }

    void Update()
    {
        // While CanAim is false, targets can still change, but the pose stays frozen where it is.
        if (!m_CanAim)
            return;

        HandleAim();
    }

    void HandleAim()
    {
        // Lerp with t = deltaTime × speed gives an easing curve: at 60 fps and speed 18, t ≈ 0.3,
        // so each frame covers about 30% of the remaining distance. Below about 18 fps, t clamps
        // to 1 and the pose snaps.
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * m_AimSpeed);
        if (m_WorldCamera != null)
            m_WorldCamera.fieldOfView = Mathf.Lerp(m_WorldCamera.fieldOfView, targetFOV, Time.deltaTime * m_AimSpeed);

        if (m_WeaponBody != null)
        {
            m_WeaponBody.localRotation = Quaternion.Slerp(m_WeaponBody.localRotation, m_TargetRotation, Time.deltaTime * m_AimSpeed);
        }
    }

    public void StartAim()
    {
        targetPos = m_AimTransform.localPosition;
        targetFOV = m_AimFOV;

        if (m_WeaponBody != null)
        {
            // The aim rotation is the parent's orientation; the hip rotation is the one captured
            // in Start.
            m_TargetRotation = Quaternion.identity;
        }
    }

    public void EndAim()
    {
        targetPos = m_HipTransform.localPosition;
        targetFOV = m_HipFOV;

        if (m_WeaponBody != null)
        {
            m_TargetRotation = m_DefaultLocalRotation;
        }
    }

    /// <summary>
    /// Snaps position, FOV and rotation to the hip pose immediately instead of easing toward them.
    /// </summary>
    public void ForceReset()
    {
        targetPos = m_HipTransform.localPosition;
        if (m_WorldCamera != null)
        {
            m_WorldCamera.fieldOfView = m_HipFOV;
        }

        transform.localPosition = targetPos;

        if (m_WeaponBody != null)
        {
            m_WeaponBody.localRotation = m_DefaultLocalRotation;
            m_TargetRotation = m_DefaultLocalRotation;
        }
    }
}
