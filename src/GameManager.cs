/*
 * Scene-wide singleton that runs the game's flow. It ends the loading fade and hands control to
 * the player, tracks play time across start and stop segments, and handles pause, defeat and
 * victory. Each of these paths goes through ToggleCharacterBehaviours, which switches movement,
 * camera, enemy, bob, sway and item toggling together. Defeat and victory stop the clock, freeze
 * the character and show their panel after a delay, and victory also records best scores through
 * SaveSystem. LoadScene fades the audio and the loading screen before it switches scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that runs Awake.
    /// </summary>
    public static GameManager Instance;

    //Player
    [Header("Player")]
    [SerializeField] private GameObject m_PlayerPanel;
    [SerializeField] private PlayerController m_PlayerController;
    [SerializeField] private CameraController m_CameraController;
    [SerializeField] private CameraBob m_CameraBob;
    [SerializeField] private PlayerWalkSound m_PlayerWalkSound;

    //Items
    [Header("Items")]
    [SerializeField] private ItemBob[] m_Bobs;
    [SerializeField] private ItemSway[] m_Sways;

    //Enemies
    [Header("Enemy")]
    [SerializeField] private EnemyController m_EnemyController;

    [Header("Start Game Settings")]
    [SerializeField] private float m_LoadingEndTime = 1.5f;

    //Pause Menu
    [Header("Pause Menu")]
    [SerializeField] private bool m_CanPause;
    public bool CanPause
    {
        get { return m_CanPause; }
        set { m_CanPause = value; }
    }

    [SerializeField] private KeyCode m_PauseMenuKeyCode = KeyCode.Escape;
    [SerializeField] private KeyCode m_PauseMenuButton = KeyCode.JoystickButton7;
    [SerializeField] private GameObject m_PauseMenu;
    [SerializeField] private Button[] m_MenuButtons;
    /// <summary>
    /// Starts false and is flipped on each TogglePauseMenu call.
    /// </summary>
    bool pauseMenuOpen;

    //Scene Management
    [Header("Scene Management")]
    [SerializeField] private float m_LoadingSceneTime = 2f;

    //Play time
    [Header("Play Time")]
    [SerializeField] private float m_PlayTime;
    /// <summary>
    /// m_PlayTime holds the seconds from finished segments. m_TimeStart is the Time.time at which
    /// the running segment began, and it matters only while m_IsCountingTime is set.
    /// </summary>
    [SerializeField] private float m_TimeStart;
    [SerializeField] private bool m_IsCountingTime;

    //Defeat
    [Header("Defeat")]
    [SerializeField] private int m_Deaths;
    public int Deaths
    {
        get { return m_Deaths; }
        set { m_Deaths = value; }
    }
    [SerializeField] private string m_DeathsData = "Deaths";
    [SerializeField] private GameObject m_DefeatPanel;
    [SerializeField] private GameObject m_DefeatLoadingPanel;
    [SerializeField] private float m_DefeatPanelWaitTime = 1.5f;

    //Victory
    [Header("Victory")]
    [SerializeField] private GameObject m_VictoryPanel;
    [SerializeField] private TextMeshProUGUI m_FinalGoldAmountText;
    [SerializeField] private TextMeshProUGUI m_FinalTimePlayedText;
    [SerializeField] private TextMeshProUGUI m_FinalDeathsText;
    [SerializeField] private TextMeshProUGUI m_FinalScoreText;
    [SerializeField] private GameObject m_VictoryLoadingPanel;
    [SerializeField] private float m_VictoryPanelWaitTime = 3.5f;
    [SerializeField] private string m_GameWonData = "GameWon";

    [Header("BestScore")]
    [SerializeField] private string m_BestGoldAmountData = "BestGoldAmount";
    [SerializeField] private string m_BestPlayTimeData = "BestPlayTime";
    [SerializeField] private string m_BestDeathsData = "BestDeaths";
    [SerializeField] private string m_BestScoreData = "BestScore";

    //Audio Management
    [Header("Audio Management")]
    [SerializeField] private float m_GameAmbientMinAudio;
    [SerializeField] private float m_GameAmbientMaxAudio = 0.2f;
    [SerializeField] private float m_GameAmbientAudioSmoothTime = 1.5f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A later duplicate destroys its whole GameObject, not just this component, so
            // anything else on that object is removed too.
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        Setup();
    }

    void Setup()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.GameAmbientAudioSource);
            // Starts the ambient track and ramps it toward m_GameAmbientMaxAudio over
            // m_GameAmbientAudioSmoothTime. Without an AudioManager, nothing is played.
            AudioManager.Instance.SmoothChangeAudio(AudioManager.Instance.GameAmbientAudioSource, m_GameAmbientMaxAudio, m_GameAmbientAudioSmoothTime, false);
        }
    }

    /// <summary>
    /// A visible cursor is also unlocked so menus can be used; a hidden cursor is locked for mouse
    /// look.
    /// </summary>
    public void SetCursorState(bool visible)
    {
        Cursor.visible = visible;

        if (visible)
        {
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    /// <summary>
    /// With unlockPlayer true, the cursor is hidden and locked and control returns after the fade.
    /// With false, the cursor stays visible and the character stays frozen. The clock starts at
    /// once in both cases, before the fade ends.
    /// </summary>
    public void CheckSceneLoadingEnd(bool unlockPlayer)
    {
        SetCursorState(!unlockPlayer);
        ToggleCharacterBehaviours(false);
        StartPlayTime();

        StartCoroutine(WaitForLoadingEnd(unlockPlayer));
    }

    IEnumerator WaitForLoadingEnd(bool unlockPlayer)
    {
        if (LoadingScreen.Instance != null)
        {
            // Clears the loading screen's flags and waits m_LoadingEndTime. With no loading
            // screen, the player is released on the same frame.
            LoadingScreen.Instance.ToBlack = false;
            LoadingScreen.Instance.Enable = false;

            yield return new WaitForSeconds(m_LoadingEndTime);
        }

        // Pausing is enabled only at this point, together with player control.
        if (unlockPlayer)
        {
            m_CanPause = true;
            ToggleCharacterBehaviours(true);
        }
    }

    void Update()
    {
        // Input is read only while pausing is allowed; Victory clears this flag.
        if (!m_CanPause)
            return;

        CheckPauseMenuToggle();
    }

    //Play Time
    public void StartPlayTime()
    {
        // Begins a new segment without clearing m_PlayTime, so earlier segments are kept. Calling
        // it while a segment is already running discards that segment's time so far.
        m_TimeStart = Time.time;
        m_IsCountingTime = true;
    }
    public void StopPlayTime()
    {
        if (!m_IsCountingTime)
            return;

        // Folds the running segment into the total. For example, a segment started at 10 s and
        // stopped at 70 s adds 60. The guard above keeps a second call from adding the same
        // segment twice.
        m_PlayTime += Time.time - m_TimeStart;
        m_IsCountingTime = false;
    }
    /// <summary>
    /// Includes the running segment without stopping the clock, so it can be read every frame.
    /// </summary>
    public float GetPlayTime()
    {
        if (m_IsCountingTime)
        {
            return m_PlayTime + (Time.time - m_TimeStart);
        }
        else
        {
            return m_PlayTime;
        }
    }
    /// <summary>
    /// Negative input is clamped to 0 and counting stops; StartPlayTime must be called to resume.
    /// </summary>
    public void SetPlayTime(float playTime)
    {
        m_PlayTime = Mathf.Max(0, playTime);
        m_IsCountingTime = false;
    }
    public string GetPlayTimeFormatted()
    {
        TimeSpan t = TimeSpan.FromSeconds(GetPlayTime());
        // TimeSpan.Hours wraps at 24, so 90061 s (25 h 1 min 1 s) shows as 01:01:01. Fractions of
        // a second are dropped.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
    }

    //Defeat
    public void Defeat()
    {
        // The clock stops first, then the death count is raised and written through SaveSystem
        // under m_DeathsData right away.
        StopPlayTime();

        m_Deaths++;
        SaveSystem.Save(m_DeathsData, m_Deaths);

        ToggleCharacterBehaviours(false);
        StartCoroutine(WaitForDefeatPanel());
    }
    /// <summary>
    /// The loading panel appears at once; the cursor is freed and the defeat panel shown only after
    /// m_DefeatPanelWaitTime.
    /// </summary>
    IEnumerator WaitForDefeatPanel()
    {
        m_DefeatLoadingPanel.SetActive(true);
        yield return new WaitForSeconds(m_DefeatPanelWaitTime);

        SetCursorState(true);

        m_DefeatPanel.SetActive(true);
    }

    //Victory
    public void Victory()
    {
        // Pausing is blocked, as on death, so closing the menu cannot give control back.
        m_CanPause = false;
        // Stopping the clock first makes GetPlayTime and m_PlayTime agree for the summary text and
        // for the best-time check.
        StopPlayTime();

        m_FinalGoldAmountText.text = InventoryManager.Instance.TotalGoldAmount.ToString();
        m_FinalTimePlayedText.text = GetPlayTimeFormatted();
        m_FinalDeathsText.text = m_Deaths.ToString();
        // The summary texts are filled now, during the m_VictoryPanelWaitTime delay before the
        // panel becomes visible.
        m_FinalScoreText.text = ScoreManager.Instance.CalculateFinalRank().ToString();

        ToggleCharacterBehaviours(false);
        StartCoroutine(WaitForVictoryPanel());
    }
    IEnumerator WaitForVictoryPanel()
    {
        m_VictoryLoadingPanel.SetActive(true);
        yield return new WaitForSeconds(m_VictoryPanelWaitTime);

        SetCursorState(true);

        m_VictoryPanel.SetActive(true);

        // The win flag is written only while it is still 0, so once it is set to 1 it stays 1.
        if (SaveSystem.Load(m_GameWonData) == 0)
        {
            SaveSystem.Save(m_GameWonData, 1);
        }
        // Best scores are saved only after the delay, so leaving the scene during the wait skips
        // them.
        SetBestScores();
    }
    /// <summary>
    /// Each stored best is replaced only when the new run beats it; a stored time of zero or less,
    /// or no stored deaths, counts as no record.
    /// </summary>
    void SetBestScores()
    {
        int playerBestGold = SaveSystem.Load(m_BestGoldAmountData);
        // Play time uses LoadSpecial and SaveSpecial, a separate path from the integer keys.
        float playerBestTime = SaveSystem.LoadSpecial(m_BestPlayTimeData);
        int playerBestDeaths = SaveSystem.Load(m_BestDeathsData, -1);
        int playerBestRankScore = SaveSystem.Load(m_BestScoreData);

        if (InventoryManager.Instance.TotalGoldAmount > playerBestGold)
        {
            SaveSystem.Save(m_BestGoldAmountData, InventoryManager.Instance.TotalGoldAmount);
        }

        // After Victory stops the clock, GetPlayTime equals the m_PlayTime that gets saved. For
        // example, a run of 600 s replaces a stored 720 s.
        if (playerBestTime <= 0 || GetPlayTime() < playerBestTime)
        {
            SaveSystem.SaveSpecial(m_BestPlayTimeData, m_PlayTime);
        }

        // Nothing stored loads as -1, so a stored zero-death best is kept.
        if (playerBestDeaths < 0 || m_Deaths < playerBestDeaths)
        {
            SaveSystem.Save(m_BestDeathsData, m_Deaths);
        }

        // Ranks are compared as integers from RankToInt; a larger value replaces the stored one.
        int currentRank = RankSystem.RankToInt(ScoreManager.Instance.CalculateFinalRank());
        if (currentRank > playerBestRankScore)
        {
            SaveSystem.Save(m_BestScoreData, currentRank);
        }

        // Logs the four stored bests after any updates, separated by slashes.
        print(SaveSystem.Load(m_BestGoldAmountData).ToString() + "/" + SaveSystem.LoadSpecial(m_BestPlayTimeData).ToString() + "/" + SaveSystem.Load(m_BestDeathsData).ToString() + "/" + SaveSystem.Load(m_BestScoreData).ToString());
    }

    //Pause
    void CheckPauseMenuToggle()
    {
        // Either the key or the gamepad button toggles the menu on the frame it is pressed down.
        if (Input.GetKeyDown(m_PauseMenuKeyCode) || Input.GetKeyDown(m_PauseMenuButton))
        {
            TogglePauseMenu();
        }
    }

    public void TogglePauseMenu()
    {
        // Each call flips the state, so this one method both opens and closes the menu.
        pauseMenuOpen = !pauseMenuOpen;

        m_PlayerPanel.SetActive(!pauseMenuOpen);
        m_PauseMenu.SetActive(pauseMenuOpen);
        SetCursorState(pauseMenuOpen);
        // Pausing works by switching behaviours off rather than changing Time.timeScale, so play
        // time keeps counting while the menu is open.
        ToggleCharacterBehaviours(!pauseMenuOpen);
    }

    /// <summary>
    /// Sets every listed control to the same value. It needs InventoryManager.Instance and all
    /// serialized references to be assigned. It also overwrites any item toggle lock set by a
    /// transition that is still playing.
    /// </summary>
    public void ToggleCharacterBehaviours(bool value)
    {
        m_PlayerController.CanMove = value;
        m_CameraController.CanRotate = value;
        m_EnemyController.CanMove = value;
        m_CameraBob.CanBob = value;
        m_PlayerWalkSound.ToggleWalkSound(value);

        InventoryManager.Instance.Weapon.CanToggle = value;
        InventoryManager.Instance.Flashlight.CanToggle = value;
        InventoryManager.Instance.MaskHandler.CanToggle = value;

        foreach (ItemBob bob in m_Bobs)
        {
            bob.CanBob = value;
        }

        foreach (ItemSway sway in m_Sways)
        {
            sway.CanSway = value;
        }
    }

    //Scene Management
    public void LoadScene(string sceneName)
    {
        // The buttons are disabled first, so a second click cannot start another load during the
        // wait.
        foreach (var button in m_MenuButtons)
        {
            button.interactable = false;
        }
        StartCoroutine(LoadingScene(sceneName));
    }
    IEnumerator LoadingScene(string sceneName)
    {
        if (LoadingScreen.Instance != null)
        {
            LoadingScreen.Instance.ToBlack = true;
            LoadingScreen.Instance.Enable = true;
        }

        // Ambient audio, and action music if it is playing, ramp down toward m_GameAmbientMinAudio
        // during the wait.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SmoothChangeAudio(AudioManager.Instance.GameAmbientAudioSource, m_GameAmbientMinAudio,
            m_GameAmbientAudioSmoothTime, true);

            if (AudioManager.Instance.GameActionMusicAudioSource.isPlaying)
            {
                AudioManager.Instance.SmoothChangeAudio(AudioManager.Instance.GameActionMusicAudioSource,
                    m_GameAmbientMinAudio, m_GameAmbientAudioSmoothTime, true);
            }
        }

        // The switch waits m_LoadingSceneTime whether or not a loading screen or an AudioManager
        // exists.
        yield return new WaitForSeconds(m_LoadingSceneTime);

        SceneManager.LoadScene(sceneName);
    }

    //Audio
    public void PlayUISound()
    {
        // Does nothing when no AudioManager exists.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.UIButtonClickAudioSource);
        }
    }
}
