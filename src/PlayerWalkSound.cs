using UnityEngine;

/// <summary>
/// Plays the player's step sound while the player moves on the ground; turned off, it stays silent.
/// </summary>
public class PlayerWalkSound : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private bool m_CanPlay;

    [Header("References")]
    [SerializeField] private PlayerController m_PlayerController;

    public void ToggleWalkSound(bool value)
    {
        m_CanPlay = value;

        if (!value && AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayerStepAudioSource.Stop();
        }
    }

    void Update()
    {
        if (AudioManager.Instance == null)
            return;

        AudioSource stepAudioSource = AudioManager.Instance.PlayerStepAudioSource;

        if (m_CanPlay && m_PlayerController.IsMoving && m_PlayerController.IsGrounded)
        {
            if (!stepAudioSource.isPlaying)
            {
                stepAudioSource.Play();
            }
        }
        else if (stepAudioSource.isPlaying)
        {
            stepAudioSource.Stop();
        }
    }
}
