/*
 * Plays the configured clip on the AudioManager's ambient source when the player enters, skipping
 * the sound if no AudioManager instance exists, then disables the trigger.
 */
using UnityEngine;

public class AudioTrigger : Trigger
{
    [Header("Audio Settings")]
    [SerializeField] private AudioClip m_AudioClip;

    public override void TriggerAction()
    {
        SetAudio();
        base.TriggerAction();
    }

    private void SetAudio()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetAudioClip(AudioManager.Instance.AmbientSoundAudioSource, m_AudioClip);
            AudioManager.Instance.PlaySound(AudioManager.Instance.AmbientSoundAudioSource);
        }
    }
}
