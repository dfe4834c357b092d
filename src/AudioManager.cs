using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single persistent instance; a duplicate created by reloading a scene destroys itself in Awake so
/// only the first manager survives.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    [Header("Audio Sources")]
    public AudioSource MenuMusicAudioSource;
    public AudioSource GameAmbientAudioSource;
    public AudioSource GameActionMusicAudioSource;
    public AudioSource PlayerStepAudioSource;
    public AudioSource ShootAudioSource;
    public AudioSource ReloadAudioSource;
    public AudioSource FlashlightSwitchAudioSource;
    public AudioSource ItemPickupAudioSource;
    public AudioSource JumpscareAudioSource;
    public AudioSource AmbientSoundAudioSource;
    public AudioSource PuzzleInteractionAudioSource;
    public AudioSource UIButtonClickAudioSource;
    public AudioSource AnimationBasedAudioSource;

    private void Awake()
    {
        // Persist the manager across scenes
        DontDestroyOnLoad(gameObject);

        // DontDestroyOnLoad runs before this check, so a duplicate is marked persistent and then
        // destroyed in the same frame.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Plays an audio source.
    /// </summary>
    /// <param name="audioSource">The audio source to play.</param>
    public void PlaySound(AudioSource audioSource)
    {
        audioSource.Play();
    }

    /// <summary>
    /// Sets the audio clip of an audio source.
    /// </summary>
    /// <param name="audioSource">The audio source to set the clip for.</param>
    /// <param name="audioClip">The audio clip to set.</param>
    public void SetAudioClip(AudioSource audioSource, AudioClip audioClip)
    {
        audioSource.clip = audioClip;
    }

    /// <summary>
    /// Sets the volume of an audio source.
    /// </summary>
    /// <param name="audioSource">The audio source to set the volume for.</param>
    /// <param name="volume">The volume to set.</param>
    public void SetAudioVolume(AudioSource audioSource, float volume)
    {
        audioSource.volume = volume;
    }

    /// <summary>
    /// Smoothly changes the volume of an audio source to a target value over a specified duration.
    /// </summary>
    /// <param name="audioSource">The audio source to adjust the volume for.</param>
    /// <param name="targetVolume">The target volume to reach.</param>
    /// <param name="duration">The duration over which to change the volume.</param>
    /// <param name="mustStop">Whether the audio source must stop playing after changing the volume.</param>
    public void SmoothChangeAudio(AudioSource audioSource, float targetVolume, float duration, bool mustStop)
    {
        // Each call starts an independent coroutine; two fades on the same source run together and
        // fight over its volume until the later one finishes.
        StartCoroutine(SmoothChangeAudioCoroutine(audioSource, targetVolume, duration, mustStop));
    }

    /// <summary>
    /// Coroutine to smoothly change the volume of an audio source over a specified duration.
    /// </summary>
    /// <param name="audioSource">The audio source to change the volume for.</param>
    /// <param name="targetVolume">The target volume to reach.</param>
    /// <param name="duration">The duration over which to change the volume.</param>
    /// <param name="mustStop">Whether the audio source must stop playing after changing the volume.</param>
    private IEnumerator SmoothChangeAudioCoroutine(AudioSource audioSource, float targetVolume, float duration, bool mustStop)
    {
        // The fade starts from whatever volume the source has now, so a fade interrupted halfway
        // resumes from that level rather than jumping.
        float startVolume = audioSource.volume;
        float elapsed = 0f;

        // With duration zero or below the loop never runs and the volume snaps straight to the
        // target, avoiding a division by zero.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // The ratio can exceed 1 on the last frame; Mathf.Lerp clamps it, so the volume never
            // overshoots the target.
            audioSource.volume = Mathf.Lerp(startVolume, targetVolume, elapsed / duration);
            yield return null;
        }

        // Sets the exact target in case the last Lerp step stopped just short of it.
        audioSource.volume = targetVolume;

        if (mustStop)
        {
            audioSource.Stop();
        }
    }
}
