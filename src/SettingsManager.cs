/*
 * Loads saved mute and graphics settings at start and saves changes made through its public
 * methods.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    [Header("Audio Settings")]
    [SerializeField] private string m_MutedDataName = "Muted";

    [Header("Graphics Settings")]
    [SerializeField] private string m_GraphicsDataName = "Graphics";
    [SerializeField] private int m_MaxQualityLevel = 3;

    private bool isMuted;

    private void Start()
    {
        Setup();
    }

    private void Setup()
    {
        int muteResult = SaveSystem.Load(m_MutedDataName, 0);
        isMuted = muteResult != 0;
        // A missing mute entry loads as 0, so the game starts unmuted.
        AudioListener.volume = isMuted ? 0f : 1f;

        int graphicsResult = SaveSystem.Load(m_GraphicsDataName, 0);
        // Quality is stored as level + 1 so that 0 means never saved and falls back to
        // m_MaxQualityLevel; a saved 3 restores level 2. The false argument skips expensive
        // quality changes.
        QualitySettings.SetQualityLevel(graphicsResult == 0 ? m_MaxQualityLevel : graphicsResult - 1, false);
    }

    public void ToggleMute()
    {
        isMuted = !isMuted;
        AudioListener.volume = isMuted ? 0f : 1f;
        SaveSystem.Save(m_MutedDataName, isMuted ? 1 : 0);
    }

    public void SetGraphicsQuality(int level)
    {
        QualitySettings.SetQualityLevel(level, false);
        SaveSystem.Save(m_GraphicsDataName, level + 1);
    }
}
