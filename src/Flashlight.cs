/*
 * Shows and hides a held flashlight with a key or gamepad button, once the inventory reports it
 * found. Each toggle flips IsFlashlightVisible at once and then runs a coroutine for the
 * transition. When showing, the coroutine puts the weapon away first, activates the object and
 * plays the show animation. After the animation time it marks the flashlight ready, enables bob
 * and sway, plays the switch sound and turns the light on. Hiding runs in the opposite order, and
 * input toggling of both this item and the weapon stays locked for the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flashlight : MonoBehaviour
{
    public bool Ready
    {
        get { return ready; }
        set { ready = value; }
    }

    [Header("Flashlight Settings")]
    [SerializeField] private GameObject m_FlashlightObject;
    /// <summary>
    /// Becomes true after the show animation finishes, and false as soon as a hide starts or the
    /// player dies.
    /// </summary>
    private bool ready;
    [field: Header("Flashlight Stats")]
    public bool IsFlashlightVisible { get; private set; }

    [Header("Input Settings")]
    [SerializeField] private KeyCode m_ToggleFlashlightKey = KeyCode.F;
    [SerializeField] private KeyCode m_ToggleFlashlightButton = KeyCode.JoystickButton4;


    [SerializeField] private string m_ShowBoolName = "Show";
    [SerializeField] private float m_ShowAnimationTime = 0.5f;

    [Header("Toggle Settings")]
    [SerializeField] private bool m_CanToggle;
    public bool CanToggle
    {
        get { return m_CanToggle; }
        set { m_CanToggle = value; }
    }
    
    [Header("Light Settings")]
    [SerializeField] private bool m_On;
    [SerializeField] private GameObject m_Light;

    [Header("Audio Management")]
    [SerializeField] private float m_FlashlightSwitchSoundDelay = 0.2f;
    [SerializeField] private float m_HideWeaponTime = 0.5f;

    [Header("Animations")]
    [SerializeField] private Animator m_FlashlightAnimator;

    [Header("Flashlight Components")]
    [SerializeField] private ItemBob m_FlashlightBob;
    [SerializeField] private ItemSway m_FlashlightSway;
    private AudioSource switchAudioSource;


    [Header("Other Items")]
    [SerializeField] private Weapon m_Weapon;


    void Start()
    {
        Setup();
    }
    void Setup()
    {
        if (AudioManager.Instance != null)
        {
            switchAudioSource = AudioManager.Instance.FlashlightSwitchAudioSource;
        }
    }

    void Update()
    {
        if (!InventoryManager.Instance.FlashlightFound)
            return;

        if (!m_CanToggle)
            return;

        HandleToggleFlashlight();
    }

    void HandleToggleFlashlight()
    {
        if (Input.GetKeyDown(m_ToggleFlashlightKey) || Input.GetKeyDown(m_ToggleFlashlightButton))
        {
            ToggleFlashlight();
        }
    }

    public void ToggleFlashlight()
    {
        // While the weapon is reloading or shooting, no sequence starts and visibility stays as it
        // was.
        if (m_Weapon.IsReloading || m_Weapon.IsShooting)
            return;

        // The flag flips before any animation runs, so it already holds the target state while the
        // sequence is still in progress.
        IsFlashlightVisible = !IsFlashlightVisible;

        StartCoroutine(WaitForFlashlightAnimation(IsFlashlightVisible));
    }

    IEnumerator WaitForFlashlightAnimation(bool show)
    {
        // Input toggling is locked here and on the weapon until the end of the sequence.
        // ToggleFlashlight does not check this flag itself, so direct callers such as the pickup
        // still get through.
        m_CanToggle = false;
        m_Weapon.CanToggle = false;

        if (show)
        {
            // If a found weapon is ready, its toggle is called, and m_HideWeaponTime passes before
            // the flashlight object appears.
            if (InventoryManager.Instance.WeaponFound && m_Weapon.Ready)
            {
                m_Weapon.ToggleWeapon();
                yield return new WaitForSeconds(m_HideWeaponTime);
            }

            if (m_FlashlightObject != null)
            {
                m_FlashlightObject.SetActive(true);
            }

            // The same index 0 is switched off again at the end of the hide path.
            InventoryManager.Instance.EnableItemsOutline(0, true);

            m_FlashlightAnimator.SetBool(m_ShowBoolName, true);
        }
        else
        {
            // On hide, the click plays first and the light goes out after the sound delay, before
            // the hide animation starts. On show, the order is reversed, so the light comes on
            // last.
            if (switchAudioSource != null)
            {
                switchAudioSource.Play();
                yield return new WaitForSeconds(m_FlashlightSwitchSoundDelay);
            }

            // Bob and sway are stopped here, before the animation, so they no longer shift the
            // object's position while it lowers.
            ready = false;
            m_On = false;
            m_Light.SetActive(false);
            m_FlashlightBob.CanBob = false;
            m_FlashlightSway.CanSway = false;

            m_FlashlightAnimator.SetBool(m_ShowBoolName, false);
        }

        //Waiting for animation to finish
        yield return new WaitForSeconds(m_ShowAnimationTime);

        if (show)
        {
            ready = true;
            m_FlashlightBob.CanBob = true;
            m_FlashlightSway.CanSway = true;

            if (switchAudioSource != null)
            {
                switchAudioSource.Play();
                yield return new WaitForSeconds(m_FlashlightSwitchSoundDelay);
            }

            m_On = true;
            m_Light.SetActive(true);
        }
        else
        {
            // The object is deactivated only after the hide animation time has passed, so the
            // animation can play out first.
            if (m_FlashlightObject != null)
            {
                m_FlashlightObject.SetActive(false);
            }

            InventoryManager.Instance.EnableItemsOutline(0, false);
        }

        // Both branches reach this point to unlock toggling. If the coroutine is stopped early,
        // for example by deactivating this object, both flags stay false.
        m_CanToggle = true;
        m_Weapon.CanToggle = true;
    }

    /// <summary>
    /// Forces the hidden state at once, with no animation or sound. It does not touch the light,
    /// bob, sway or the weapon's toggle, and it does not stop a show or hide sequence that is
    /// already running.
    /// </summary>
    public void OnPlayerDeath()
    {
        m_CanToggle = false;
        ready = false;
        IsFlashlightVisible = false;
        m_FlashlightObject.SetActive(false);
    }
}
