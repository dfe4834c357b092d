using UnityEngine;
using TMPro;

/// <summary>
/// Owns the level's one enemy: spawning and despawning it with the action music, the enemy risk
/// raised by treasures, and the jumpscare budget; only one instance is kept through the static
/// Instance.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;

    [Header("Enemy")]
    [SerializeField] private GameObject m_EnemyObject;
    [SerializeField] private Transform m_FirstSpawnPoint;
    private bool enemyActive;

    public GameObject EnemyObject => m_EnemyObject;
    public bool EnemyActive => enemyActive;

    [Header("Enemy Risk")]
    [SerializeField] private int m_EnemyRiskStep = 25;
    [SerializeField] private int m_MaxEnemyRisk = 100;
    [SerializeField] private GameObject m_EnemyRiskUI;
    [SerializeField] private TextMeshProUGUI m_EnemyRiskText;
    private bool enemyRiskActive;
    private int enemyRisk;
    private Transform[] spawnPoints = new Transform[0];

    public bool EnemyRiskActive { get => enemyRiskActive; set => enemyRiskActive = value; }
    public int EnemyRisk { get => enemyRisk; set => enemyRisk = value; }

    [Header("Jumpscares")]
    [SerializeField] private JumpscareTrigger[] m_JumpscareTriggers;
    [SerializeField] private int m_MinJumpscares = 1;
    [SerializeField] private GameObject[] m_JumpscareEnemies;
    private int triggersLeft;
    private int jumpscaresDone;

    public int TriggersLeft { get => triggersLeft; set => triggersLeft = value; }
    public int MinJumpscares => m_MinJumpscares;
    public int JumpscaresDone { get => jumpscaresDone; set => jumpscaresDone = value; }

    [Header("Audio Management")]
    [SerializeField] private float m_ActionMusicMaxAudio = 0.3f;
    [SerializeField] private float m_ActionMusicSmoothTime = 1.5f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Set here rather than in Start, so SaveManager's Start can restore a saved count over it.
        triggersLeft = m_JumpscareTriggers.Length;
    }

    /// <summary>
    /// Moves the enemy to the position before showing or hiding it; the action music fades in
    /// from silence when it comes out, and fades out and stops when it goes.
    /// </summary>
    public void ActivateEnemy(bool active, Vector3 position)
    {
        m_EnemyObject.transform.position = position;
        m_EnemyObject.SetActive(active);
        enemyActive = active;

        if (AudioManager.Instance != null)
        {
            AudioSource actionMusic = AudioManager.Instance.GameActionMusicAudioSource;
            if (active)
            {
                AudioManager.Instance.SetAudioVolume(actionMusic, 0f);
                AudioManager.Instance.PlaySound(actionMusic);
                AudioManager.Instance.SmoothChangeAudio(actionMusic, m_ActionMusicMaxAudio, m_ActionMusicSmoothTime, false);
            }
            else
            {
                AudioManager.Instance.SmoothChangeAudio(actionMusic, 0f, m_ActionMusicSmoothTime, true);
            }
        }
    }

    public void FirstEnemySpawn()
    {
        ActivateEnemy(true, m_FirstSpawnPoint.position);
    }

    //Enemy Risk
    /// <summary>
    /// Called for each treasure taken. Risk only rises while a risk zone is on and the enemy is
    /// not out; at the maximum, with spawn points set, the enemy comes out at a random one and the
    /// risk starts again from zero.
    /// </summary>
    public void UpdateEnemyRisk()
    {
        if (!enemyRiskActive || enemyActive)
            return;

        enemyRisk = Mathf.Min(enemyRisk + m_EnemyRiskStep, m_MaxEnemyRisk);
        UpdateEnemyRiskUI();

        if (enemyRisk >= m_MaxEnemyRisk && spawnPoints != null && spawnPoints.Length > 0)
        {
            Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
            ActivateEnemy(true, spawnPoint.position);
            ResetEnemyRisk();
        }
    }

    public void UpdateEnemyRiskUI()
    {
        m_EnemyRiskUI.SetActive(true);
        SetEnemyRiskText();
    }

    public void ResetEnemyRisk()
    {
        enemyRisk = 0;
        SetEnemyRiskText();
    }

    public void HideEnemyRiskUI()
    {
        m_EnemyRiskUI.SetActive(false);
    }

    // Shown as a percentage of the maximum, e.g. 50 of 100 prints "50%".
    void SetEnemyRiskText()
    {
        m_EnemyRiskText.text = Mathf.RoundToInt(100f * enemyRisk / m_MaxEnemyRisk) + "%";
    }

    public void SetSpawnPoints(Transform[] newSpawnPoints)
    {
        spawnPoints = newSpawnPoints;
    }

    public void ClearSpawnPoints()
    {
        spawnPoints = new Transform[0];
    }

    //Jumpscares
    public void EnableEnemyJumpscare(int index, bool enable)
    {
        m_JumpscareEnemies[index].SetActive(enable);
    }
}
