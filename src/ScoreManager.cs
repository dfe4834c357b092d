using UnityEngine;

/// <summary>
/// Rates the finished run from gold, play time and deaths; only one instance is kept through the
/// static Instance.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    [Header("Rank Targets")]
    [SerializeField] private int m_GoldTarget = 50;
    [SerializeField] private float m_PlayTimeTarget = 900f;
    [SerializeField] private int m_MaxDeaths = 3;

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
    }

    /// <summary>
    /// One point per target met (enough gold, time in seconds within the target, deaths within the
    /// maximum) gives D to A; all three met with no death gives S.
    /// </summary>
    public Rank CalculateFinalRank()
    {
        int gold = InventoryManager.Instance.TotalGoldAmount;
        float playTime = GameManager.Instance.GetPlayTime();
        int deaths = GameManager.Instance.Deaths;

        int points = 0;
        if (gold >= m_GoldTarget)
            points++;
        if (playTime <= m_PlayTimeTarget)
            points++;
        if (deaths <= m_MaxDeaths)
            points++;

        if (points == 3 && deaths == 0)
            return Rank.S;

        return (Rank)points;
    }
}
