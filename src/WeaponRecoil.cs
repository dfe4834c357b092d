/*
 * Each shot adds a positional kick and an Euler rotation to accumulated offsets. While CanRecoil
 * is true, those offsets ease back to zero every frame and are applied on top of the local pose
 * captured at Start.
 */
using UnityEngine;

public class WeaponRecoil : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] bool m_CanRecoil;

    [Header("Recoil Position")]
    [SerializeField] Vector3 m_RecoilKick = new Vector3(0f, 0f, -0.15f);
    [SerializeField] Vector3 m_AimRecoilKick = new Vector3(0f, 0f, -0.03f);
    [SerializeField] float m_KickSpeed = 0.5f;
    [SerializeField] float m_ReturnSpeed = 5f;
    Vector3 startLocalPos;
    Vector3 currentPos;

    [Header("Recoil Rotation")]
    [SerializeField] Vector3 m_RecoilRotation = new Vector3(-30f, 1f, 0f);
    [SerializeField] Vector3 m_AimRecoilRotation = new Vector3(-10f, 1f, 0f);
    Quaternion startLocalRot;
    Vector3 currentRot;

    public bool CanRecoil { get => m_CanRecoil; set => m_CanRecoil = value; }

    void Start()
    {
        startLocalPos = transform.localPosition;
        startLocalRot = transform.localRotation;
    }

    void Update()
    {
        if (m_CanRecoil)
        {
            HandleRecoil();
        }
    }

    void HandleRecoil()
    {
        // At return speed 5 and 60 fps, t ≈ 0.083, so about 8% of the offset decays per frame.
        // Rapid shots stack before they settle.
        currentPos = Vector3.Lerp(currentPos, Vector3.zero, Time.deltaTime * m_ReturnSpeed);
        currentRot = Vector3.Lerp(currentRot, Vector3.zero, Time.deltaTime * m_ReturnSpeed);

        transform.localPosition = startLocalPos + currentPos;
        // The rotation offset is applied relative to the starting local rotation rather than
        // replacing it.
        transform.localRotation = startLocalRot * Quaternion.Euler(currentRot);
    }

    public void AddRecoil(bool isAiming)
    {
        // Aiming uses smaller defaults: a z kick of -0.03 instead of -0.15 and a pitch of -10
        // instead of -30.
        Vector3 kick = isAiming ? m_AimRecoilKick : m_RecoilKick;
        Vector3 rotation = isAiming ? m_AimRecoilRotation : m_RecoilRotation;

        currentPos += kick;
        currentRot += rotation;
    }
}
