/*
 * Base for collectible items. When a collider carrying a Player component enters the trigger,
 * PickUp plays the configured clip on the shared pickup audio source, records the object with
 * SaveManager, and deactivates it unless DontDisable is set. The subclasses here override PickUp
 * and call the base from their own version.
 */
using UnityEngine;

public abstract class Pickup : MonoBehaviour
{
	enum PickupType
	{
		Generic,
		Ammo,
		Weapon,
		Flashlight,
		Treasure,
		Mask 
	}

	public bool DontDisable { get; set; }

	[Header("Pickup Settings")]
	[SerializeField] private PickupType m_PickupType;
	
	[Header("Audio Settings")]
	[SerializeField] private AudioClip m_PickupClip;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.GetComponent<Player>() != null)
			PickUp();
	}
	
	public virtual void PickUp()
	{
		PlaySound();

		SaveManager.Instance.UpdateFoundPickups(gameObject);

		if (!DontDisable)
			gameObject.SetActive(false);
	}
	
	public void PlaySound()
	{
		// Without an AudioManager instance the sound is skipped, but saving and deactivation still
		// happen.
		if (AudioManager.Instance != null)
		{
			AudioManager.Instance.SetAudioClip(AudioManager.Instance.ItemPickupAudioSource, m_PickupClip);
			AudioManager.Instance.PlaySound(AudioManager.Instance.ItemPickupAudioSource);
		}
	}
}
