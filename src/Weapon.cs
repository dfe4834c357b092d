/*
 * Drives the player's gun once the inventory reports it found and toggling is allowed. Each frame
 * it reads show/hide input, and only while the weapon is shown and ready does it process reload,
 * aim and shoot. Showing and hiding run in a coroutine that blocks weapon and flashlight toggles,
 * can put the flashlight away first, and switches the bob, aim, sway and recoil components and the
 * sight around the show animation. A shot spends a magazine round, raycasts and applies recoil,
 * and an empty magazine starts a timed reload from the reserve.
 */
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [field: Header("Weapon Stats")]
    public bool IsWeaponVisible { get; private set; }
    public bool IsAiming { get; private set; }
    public bool IsReloading { get; private set; }
    public bool IsShooting { get; private set; }

    public bool CanToggle { get => m_CanToggle; set => m_CanToggle = value; }
    public bool Ready { get => ready; set => ready = value; }

    /// <summary>
    /// AddReserveAmmo caps additions at m_MaxReserveAmmo; direct writes to these public fields are
    /// not clamped.
    /// </summary>
    public int CurrentAmmoInMagazine;
    public int CurrentReserveAmmo;
    [SerializeField] int m_MaxAmmoInMagazine = 10;
    [SerializeField] int m_MaxReserveAmmo = 60;

    public int MaxAmmoInMagazine => m_MaxAmmoInMagazine;
    public int MaxReserveAmmo => m_MaxReserveAmmo;


    [Header("Weapon Settings")]
    [SerializeField] GameObject m_WeaponObject;
    bool ready;

    [Header("Input Settings")]
    [SerializeField] KeyCode m_ToggleWeaponKey = KeyCode.Q;
    [SerializeField] KeyCode m_AimKey = KeyCode.Mouse1;
    [SerializeField] KeyCode m_ShootKey = KeyCode.Mouse0;
    [SerializeField] KeyCode m_ReloadKey = KeyCode.R;
    [SerializeField] KeyCode m_ToggleWeaponButton = KeyCode.JoystickButton5;
    [SerializeField] string m_AimAxis = "XboxLT";
    [SerializeField] string m_ShootAxis = "XboxRT";
    [SerializeField] KeyCode m_ReloadButton = KeyCode.JoystickButton2;
    [SerializeField] float m_ControllerAxisPressMinimumValue = 0.5f;

    [Header("Toggle Settings")]
    [SerializeField] bool m_CanToggle;

    [Header("Shoot Settings")]
    [SerializeField] float m_FireRate = 0.2f;
    [SerializeField] Transform m_ShootOrigin;
    [SerializeField] GameObject m_MuzzleFlash;
    [SerializeField] GameObject m_ShootImpact;
    [SerializeField] LayerMask m_HitLayers;
    [SerializeField] float m_RaycastDistance = 100f;
    /// <summary>
    /// Holds the previous trigger reading so one squeeze of the analog trigger fires only once.
    /// </summary>
    bool controllerShootPressedLastFrame = false;
    Coroutine shootCoroutine;
    [SerializeField] string m_EnemyHitTag = "EnemyWeakPoint";

    [Header("Aim Settings")]
    [SerializeField] float m_AimTime = 0.3f;
    bool wasAiming;
    bool canAim;

    [Header("Reload Settings")]
    [SerializeField] float m_ReloadTime = 2f;

    [Header("Animations")]
    [SerializeField] Animator m_WeaponAnimator;
    [SerializeField] string m_ShowBoolName = "Show";
    [SerializeField] string m_ReloadTriggerName = "Reload";
    [SerializeField] float m_ShowAnimationTime = 0.5f;

    [Header("Weapon Components")]
    [SerializeField] ItemBob m_WeaponBob;
    [SerializeField] WeaponAim m_WeaponAim;
    [SerializeField] ItemSway m_WeaponSway;
    [SerializeField] WeaponRecoil m_WeaponRecoil;

    AudioSource shootAudioSource;
    AudioSource reloadAudioSource;
    [Header("Audio Management")]
    [SerializeField] float m_ReloadSoundWaitTime = 0.5f;
    [SerializeField] float m_HideFlashlightTime = 0.5f;

    /// <summary>
    /// nextFireTime is the earliest Time.time at which a new shot is accepted; reloadEndTime is
    /// when HandleReloading completes a running reload.
    /// </summary>
    float nextFireTime;
    float reloadEndTime;

    [Header("UI Management")]
    [SerializeField] GameObject m_Sight;

    [Header("Other Items")]
    [SerializeField] Flashlight m_Flashlight;


    void Start()
    {
        Setup();
    }

    void Setup()
    {
        // ready stays false until the show coroutine finishes, so no reload, aim or shoot input is
        // processed before then.
        ready = false;
        canAim = true;

        if (m_WeaponObject != null)
        {
            m_WeaponObject.SetActive(false);
            IsWeaponVisible = false;
        }

        SetupInputAxes();

        if (AudioManager.Instance != null)
        {
            shootAudioSource = AudioManager.Instance.ShootAudioSource;
            reloadAudioSource = AudioManager.Instance.ReloadAudioSource;
        }
    }

    void Update()
    {
        if (!InventoryManager.Instance.WeaponFound)
            return;

        if (!m_CanToggle)
            return;

        HandleToggleWeapon();

        if (!IsWeaponVisible)
            return;

        // Input during the show animation is ignored because ready becomes true only at the end of
        // WaitForWeaponAnimation.
        if (!ready)
            return;

        // Reload is handled first so that a reload completing this frame clears IsReloading before
        // aiming and shooting check it.
        HandleReloading();
        HandleAiming();
        HandleShooting();
    }

    void HandleToggleWeapon()
    {
        if (Input.GetKeyDown(m_ToggleWeaponKey)
            || Input.GetKeyDown(m_ToggleWeaponButton))
        {
            ToggleWeapon();
        }
    }

    public void ToggleWeapon()
    {
        // Toggling is refused mid-reload and for m_FireRate seconds after a shot, since IsShooting
        // stays true until the Shooting coroutine ends.
        if (IsReloading || IsShooting)
            return;

        IsWeaponVisible = !IsWeaponVisible;
        // Visibility flips immediately, so hiding stops Update from reaching reload, aim and shoot
        // before the animation has played.
        StartCoroutine(WaitForWeaponAnimation(IsWeaponVisible));
    }

    IEnumerator WaitForWeaponAnimation(bool show)
    {
        // Both weapon and flashlight toggles stay blocked until the end of this coroutine, so
        // neither can start a second transition midway.
        m_CanToggle = false;
        m_Flashlight.CanToggle = false;

        if (show)
        {
            // When the flashlight is found and reports Ready, it is toggled and the weapon waits
            // m_HideFlashlightTime before appearing.
            if (InventoryManager.Instance.FlashlightFound && m_Flashlight.Ready)
            {
                m_Flashlight.ToggleFlashlight();
                yield return new WaitForSeconds(m_HideFlashlightTime);
            }

            if (m_WeaponObject != null)
                m_WeaponObject.SetActive(true);

            InventoryManager.Instance.EnableItemsOutline(1, true);
            m_WeaponAnimator.SetBool(m_ShowBoolName, true);
        }
        else
        {
            // If hiding while aiming, the aim is ended first and the coroutine waits m_AimTime for
            // the return to hip before the hide animation starts.
            if (IsAiming)
            {
                IsAiming = false;
                wasAiming = false;
                // Setting canAim to false here keeps HandleAiming from restarting the aim during
                // the hide.
                canAim = false;

                EndAim();
                yield return new WaitForSeconds(m_AimTime);
            }
            else
            {
                canAim = false;
            }

            ready = false;
            m_WeaponBob.CanBob = false;
            m_WeaponAim.CanAim = false;
            m_WeaponSway.CanSway = false;
            m_WeaponRecoil.CanRecoil = false;

            // Clears any pending reload trigger so it cannot fire after the weapon is hidden or on
            // the next show.
            m_WeaponAnimator.ResetTrigger(m_ReloadTriggerName);
            m_WeaponAnimator.SetBool(m_ShowBoolName, false);
            m_Sight.SetActive(false);
        }

        // Example with defaults: showing with the flashlight out takes 0.5 + 0.5 = 1.0 s before
        // ready; hiding while aiming takes 0.3 + 0.5 = 0.8 s.
        yield return new WaitForSeconds(m_ShowAnimationTime);
        if (show)
        {
            ready = true;
            canAim = true;
            m_WeaponBob.CanBob = true;
            m_WeaponAim.CanAim = true;
            m_WeaponSway.CanSway = true;
            m_WeaponRecoil.CanRecoil = true;
            m_Sight.SetActive(true);
        }
        else
        {
            // The weapon object is deactivated only after the hide animation has had time to play.
            if (m_WeaponObject != null)
                m_WeaponObject.SetActive(false);
            InventoryManager.Instance.EnableItemsOutline(1, false);
        }

        m_CanToggle = true;
        m_Flashlight.CanToggle = true;
    }

    void HandleAiming()
    {
        if (!canAim)
            return;

        bool aimButton = Input.GetKey(m_AimKey);
        bool aimHeld = false;

        try
        {
            aimHeld = Input.GetAxis(m_AimAxis) > m_ControllerAxisPressMinimumValue;
        }
        catch
        {
        }

        // IsAiming is recomputed from held input every frame, so releasing both inputs ends the
        // aim.
        IsAiming = (aimButton || aimHeld);

        if (IsAiming && !wasAiming)
        {
            StartAim();
        }
        else if ((!IsAiming && wasAiming) || IsReloading)
        {
            EndAim();
        }

        wasAiming = IsAiming;
    }

    void StartAim()
    {
        m_WeaponBob.DecreaseBobAmount();
        m_WeaponSway.ResetSway();
        m_WeaponSway.CanSway = false;
        m_WeaponAim?.StartAim();

        m_Sight.SetActive(false);
    }

    void EndAim()
    {
        m_WeaponBob.IncreaseBobAmount();
        m_WeaponSway.CanSway = true;
        m_WeaponAim?.EndAim();

        if (!m_Sight.activeSelf)
        {
            m_Sight.SetActive(true);
        }

        // While reloading, EndAim overrides the sight restore above and clears the aim state, so
        // the weapon stays at hip for the whole reload.
        if (IsReloading)
        {
            m_Sight.SetActive(false);
            IsAiming = false;
            wasAiming = false;
            canAim = false;
        }
    }

    void HandleShooting()
    {
        if (IsReloading)
            return;

        // GetKeyDown fires once per click; holding the key does not repeat shots.
        bool shootKey = Input.GetKeyDown(m_ShootKey);
        bool shootAxis = false;

        try
        {
            bool currentPressed = Input.GetAxis(m_ShootAxis) > m_ControllerAxisPressMinimumValue;
            // Rising-edge test for the trigger. This state only updates while HandleShooting gets
            // past the reload check, so a trigger held through a reload does not fire when the
            // reload ends.
            shootAxis = currentPressed && !controllerShootPressedLastFrame;
            controllerShootPressedLastFrame = currentPressed;
        }
        catch
        {
        }

        // Example: with m_FireRate 0.2, a shot at t = 3.0 sets nextFireTime to 3.2; a click at 3.1
        // is dropped, not queued.
        if ((shootKey || shootAxis) && Time.time >= nextFireTime)
        {
            Shoot();
        }
    }

    void Shoot()
    {
        // Pulling the trigger on an empty magazine starts a reload instead of firing; StartReload
        // does nothing if the reserve is empty too.
        if (CurrentAmmoInMagazine <= 0)
        {
            StartReload();
            return;
        }

        IsShooting = true;
        CurrentAmmoInMagazine--;
        InventoryManager.Instance.UpdateAmmoTexts();
        nextFireTime = Time.time + m_FireRate;

        OnShoot();

        Debug.Log($"BANG! Remaining bullets: {CurrentAmmoInMagazine}/{CurrentReserveAmmo}");

        // Firing the last round starts the reload at once, without waiting for another trigger
        // pull.
        if (CurrentAmmoInMagazine <= 0)
        {
            StartReload();
        }
    }

    void HandleReloading()
    {
        bool reloadKey = Input.GetKeyDown(m_ReloadKey);
        bool reloadButton = false;

        try
        {
            reloadButton = Input.GetKeyDown(m_ReloadButton);
        }
        catch
        {
        }

        if ((reloadKey || reloadButton) && !IsReloading)
        {
            StartReload();
        }

        // Completion is polled each frame against the deadline set in StartReload rather than
        // driven by a coroutine.
        if (IsReloading && Time.time >= reloadEndTime)
        {
            CompleteReload();
        }
    }

    void StartReload()
    {
        if (IsReloading) return;
        // A full magazine or an empty reserve means no reload starts and IsReloading stays false.
        if (CurrentAmmoInMagazine >= m_MaxAmmoInMagazine) return;
        if (CurrentReserveAmmo <= 0) return;

        IsReloading = true;
        reloadEndTime = Time.time + m_ReloadTime;

        OnReloadStart();
        Debug.Log("Reloading...");
    }

    void CompleteReload()
    {
        // Example: max 10, magazine 3, reserve 4 gives needed 7 and transfer 4, leaving the
        // magazine at 7 and the reserve at 0.
        int ammoNeeded = m_MaxAmmoInMagazine - CurrentAmmoInMagazine;
        int transfer = Mathf.Min(ammoNeeded, CurrentReserveAmmo);

        CurrentAmmoInMagazine += transfer;
        CurrentReserveAmmo -= transfer;
        InventoryManager.Instance.UpdateAmmoTexts();

        IsReloading = false;

        OnReloadComplete();
        Debug.Log($"Reload complete! {CurrentAmmoInMagazine}/{CurrentReserveAmmo}");
    }

    protected virtual void OnShoot()
    {
        if (shootAudioSource != null)
        {
            shootAudioSource.Play();
        }

        m_MuzzleFlash.SetActive(true);

        Ray ray = new Ray(m_ShootOrigin.position, m_ShootOrigin.forward);

        // Only colliders on m_HitLayers within m_RaycastDistance along m_ShootOrigin's forward
        // axis can be hit.
        if (Physics.Raycast(ray, out RaycastHit hit, m_RaycastDistance, m_HitLayers))
        {
            Debug.DrawLine(ray.origin, hit.point, Color.red, 1f);
            print("HIT: " + hit.collider.gameObject.name);

            Instantiate(m_ShootImpact, hit.point, Quaternion.identity);

            if (hit.collider.CompareTag(m_EnemyHitTag))
            {
                // The Enemy component is looked up on the hit collider's root transform, so the
                // tagged weak-point collider can sit on a child object.
                Enemy enemy = hit.collider.transform.root.GetComponent<Enemy>();
                if (enemy != null)
                    enemy.WeakPointHit();
            }
        }

        // The recoil size depends on aim state; WeaponRecoil picks its smaller aim values when
        // IsAiming is true.
        m_WeaponRecoil?.AddRecoil(IsAiming);

        // The previous timer is restarted so IsShooting clears m_FireRate seconds after the latest
        // shot, not the first.
        if (shootCoroutine != null)
        {
            StopCoroutine(shootCoroutine);
            shootCoroutine = null;
        }
        shootCoroutine = StartCoroutine(Shooting());
    }

    IEnumerator Shooting()
    {
        yield return new WaitForSeconds(m_FireRate);
        IsShooting = false;
    }

    protected virtual void OnReloadStart()
    {
        // The reload animation and sight hiding happen now, while the sound starts after
        // m_ReloadSoundWaitTime.
        StartCoroutine(WaitForReloadSound());
        m_WeaponAnimator.SetTrigger(m_ReloadTriggerName);
        m_Sight.SetActive(false);

    }

    protected virtual void OnReloadComplete()
    {
        // Restores aiming that EndAim disabled when the reload began.
        canAim = true;
        m_Sight.SetActive(true);
    }

    IEnumerator WaitForReloadSound()
    {
        yield return new WaitForSeconds(m_ReloadSoundWaitTime);

        if (reloadAudioSource != null)
        {
            reloadAudioSource.Play();
        }
    }

    void SetupInputAxes()
    {
    }

    public void AddReserveAmmo(int amount)
    {
        // Example: a reserve of 55 with 10 added and a maximum of 60 ends at 60.
        CurrentReserveAmmo = Mathf.Min(CurrentReserveAmmo + amount, m_MaxReserveAmmo);
    }

    public bool CanShoot()
    {
        return IsWeaponVisible && !IsReloading && CurrentAmmoInMagazine > 0;
    }

    public void OnPlayerDeath()
    {
        // Hides the weapon at once, without the show/hide coroutine or animation, and blocks
        // toggling, aiming and the Update path.
        m_CanToggle = false;
        canAim = false;
        ready = false;
        IsWeaponVisible = false;
        m_WeaponObject.SetActive(false);
    }
}
