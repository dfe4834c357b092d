/*
 * Covers the level's life cycle: the loading wait before the player gets control, settings that
 * are stored and reapplied, and scene loads with their fade. It also covers checkpoints and the
 * retry that restores them, and victory with its rank and the best results kept in PlayerPrefs.
 * Tests drive the session through text commands and reach managers through their Instance
 * properties. A load gives GameManager.Instance a new object, so a reference taken before the load
 * points to the old one. Waits sit just either side of the fade and load durations, and every test
 * ends by requiring that no error was logged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Level start, settings, scene loads, checkpoints, retry and victory.</summary>
public class ProgressTests
{
    /// <summary>
    /// Opacity of the black screen's CanvasGroup: 0 is clear and 1 is fully black.
    /// </summary>
    static float Alpha => Game.Get<CanvasGroup>("BlackScreen").alpha;

    [Fact]
    public void PlayerGetsControlAndMayPauseOnlyAfterTheLoadingWait()
    {
        var game = new Game();
        // At 1 s the player cannot move yet and Escape opens no pause menu. By 2 s both work, and
        // play time is already above 1.9 s, so it counted during the wait.
        game.Do("wait 1");
        var player = Game.Get<PlayerController>("Player");
        Assert.False(player.CanMove);
        game.Do("key Escape");
        Assert.False(Shown("PauseMenu"));

        game.Do("wait 1");
        Assert.True(player.CanMove);
        Assert.True(GameManager.Instance.GetPlayTime() > 1.9f);
        game.Do("key Escape");
        Assert.True(Shown("PauseMenu"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SettingsAreStoredAndAppliedByTheNextLevel()
    {
        var game = Start();
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        game.Do("send SettingsManager ToggleMute");
        // Muting sets AudioListener.volume to 0 at once, and quality level 1 also takes effect at
        // once.
        game.Do("send SettingsManager SetGraphicsQuality 1");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, QualitySettings.GetQualityLevel());

        // Undone by hand, so only the next SettingsManager can bring them back.
        AudioListener.volume = 1f;
        QualitySettings.SetQualityLevel(3, false);
        game.Do("send GameManager LoadScene Level");
        // 2.1 s after the load, the new level has applied the stored mute and quality.
        game.Do("wait 2.1");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, QualitySettings.GetQualityLevel());

        // The new one knows it is muted: toggling unmutes.
        game.Do("send SettingsManager ToggleMute");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LoadSceneFadesOutRebuildsTheLevelAndFadesIn()
    {
        var game = Start();
        Assert.Equal(0f, Alpha);
        Assert.False(Shown("BlackScreen"));
        game.Do("send GameManager PlayUISound");
        Assert.True(AudioManager.Instance.UIButtonClickAudioSource.isPlaying);

        var ambient = AudioManager.Instance.GameAmbientAudioSource;
        float volume = ambient.volume;
        var manager = GameManager.Instance;
        game.Do("send GameManager LoadScene Level");
        // All four menu buttons stop being interactable as soon as the load starts; ResumeButton
        // is interactable again in the new scene.
        foreach (string button in new[] { "ResumeButton", "MainMenuButton", "RetryButton", "MenuButton" })
            Assert.False(Game.Get<Button>(button).interactable);
        // Timeline: at 0.5 s alpha is midway and the ambient volume is falling. At 1.9 s the
        // screen is fully black with the old GameManager still in place. By 2.2 s a new
        // GameManager has replaced it and the fade back in has begun.
        game.Do("wait 0.5");
        Assert.True(Shown("BlackScreen"));
        Assert.InRange(Alpha, 0.3f, 0.7f);
        Assert.True(Shown("LoadingIndicator"));
        Assert.True(ambient.volume < volume);
        game.Do("wait 1.4");
        Assert.Equal(1f, Alpha);
        Assert.Same(manager, GameManager.Instance);

        game.Do("wait 0.3");
        Assert.NotSame(manager, GameManager.Instance);
        Assert.True(Game.Get<Button>("ResumeButton").interactable);
        Assert.True(Alpha < 1f);
        Assert.True(ambient.isPlaying);
        // At 3.8 s the black screen and loading indicator are hidden, ambient is back above 0.1
        // and the player can move.
        game.Do("wait 1.6");
        Assert.False(Shown("BlackScreen"));
        Assert.False(Shown("LoadingIndicator"));
        Assert.True(ambient.volume > 0.1f);
        Assert.True(Game.Get<PlayerController>("Player").CanMove);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CheckpointShowsSaveImageClosesDoorsAndDespawnsTheEnemy()
    {
        var game = Start();
        game.Do("touch DoorTrigger");
        game.Do("send EnemyManager FirstEnemySpawn");
        // The touch shows the save image and the checkpoint door at once and clears Door0's Open
        // flag. Within 1.1 s the enemy is despawned and the checkpoint itself is hidden.
        game.Do("touch CheckPoint");
        Assert.True(Shown("SaveImage"));
        Assert.True(Shown("CheckPointDoor"));
        Assert.False(Game.Get<Animator>("Door0").GetBool("Open"));
        Assert.True(Shown("Enemy"));

        game.Do("wait 1.1");
        Assert.False(Shown("Enemy"));
        Assert.False(EnemyManager.Instance.EnemyActive);
        Assert.False(Shown("CheckPoint"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RetryAfterDefeatRestoresTheLastCheckpoint()
    {
        var game = Start();
        // Everything before CheckPoint is saved, and what comes after it must be undone by the
        // retry. The wait entry is passed through as is, so the Level mask has finished its 1.3 s
        // transition before the checkpoint.
        foreach (string line in new[] { "FlashlightPickup", "WeaponPickup", "TreasurePickup0", "LevelMaskPickup", "AudioTrigger", "wait 1.3", "CheckPoint", "TreasurePickup1", "AmmoPickup", "DisableTrigger" })
            game.Do(line.StartsWith("wait") ? line : "touch " + line);
        // 10 gold at death: 5 picked up before the checkpoint and 5 after it.
        Assert.Equal(10, InventoryManager.Instance.TotalGoldAmount);
        game.Do("send Player Hit");
        // 4 s covers the 3.5 s death and defeat wait seen in EnemyTests.
        game.Do("wait 4");
        Assert.True(Shown("DefeatPanel"));
        game.Do("send GameManager LoadScene Level");
        game.Do("wait 4");

        var inventory = InventoryManager.Instance;
        // The player is back at the checkpoint and the death still counts. Gold is back to 5, and
        // ammo reads 10 and 55 again because the box that raised the reserve to 60 was taken after
        // the save.
        Assert.Equal(Game.Find("CheckPoint").transform.position, Game.Find("Player").transform.position);
        Assert.Equal(1, GameManager.Instance.Deaths);
        Assert.Equal(5, inventory.TotalGoldAmount);
        Assert.Equal("5", Text("GoldText"));
        Assert.Equal("10", Text("MagazineAmmoText"));
        Assert.Equal("55", Text("ReserveAmmoText"));
        Assert.True(inventory.WeaponFound && inventory.FlashlightFound && inventory.MasksFound[2]);
        Assert.True(Shown("WeaponUI") && Shown("FlashlightUI") && Shown("LevelMaskUI"));
        foreach (string gone in new[] { "FlashlightPickup", "WeaponPickup", "TreasurePickup0", "LevelMaskPickup", "AudioTrigger", "CheckPoint" })
            Assert.False(Shown(gone), gone);
        foreach (string back in new[] { "TreasurePickup1", "AmmoPickup", "DisableTrigger" })
            Assert.True(Shown(back), back);
        Assert.True(Game.Get<PlayerController>("Player").CanMove);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void VictoryShowsTheFinalScoresAndKeepsTheBest()
    {
        var game = Start();
        game.Do("touch TreasurePickup0");
        game.Do("touch TreasurePickup1");
        game.Do("wait 3");
        game.Do("touch EndGameTrigger");
        Assert.Equal("10", Text("FinalGoldText"));
        // The time text drops the fraction: play time here is between 4.9 and 5 s, as the stored
        // best shows, and it reads 00:00:04.
        Assert.Equal("00:00:04", Text("FinalTimeText"));
        Assert.Equal("0", Text("FinalDeathsText"));
        Assert.Equal("B", Text("FinalRankText"));
        // The panel appears between 3.4 and 3.6 s after the trigger; by then GameWon is 1 and the
        // best results are stored.
        game.Do("wait 3.4");
        Assert.False(Shown("VictoryPanel"));
        game.Do("wait 0.2");
        Assert.True(Shown("VictoryPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameWon"));
        float bestTime = PlayerPrefs.GetFloat("BestPlayTime");
        Assert.InRange(bestTime, 4.9f, 5f);
        Assert.Equal(0, PlayerPrefs.GetInt("BestDeaths"));
        Assert.Equal(3, PlayerPrefs.GetInt("BestScore"));
        // The pause menu can no longer give control back.
        game.Do("key Escape");
        Assert.False(Shown("PauseMenu"));

        // A worse run: less gold, one death, over the time target (rank C).
        game.Do("send GameManager LoadScene Level");
        game.Do("wait 4");
        game.Do("touch TreasurePickup0");
        game.Do("send Player Hit");
        game.Do("wait 4");
        game.Do("send GameManager LoadScene Level");
        // This wait takes play time past 900 s, the time target the rank test treats as met at
        // exactly 900.
        game.Do("wait 905");
        game.Do("touch EndGameTrigger");
        Assert.Equal("1", Text("FinalDeathsText"));
        Assert.Equal("C", Text("FinalRankText"));
        game.Do("wait 3.6");
        // The first run's better gold, time and score stay stored.
        Assert.Equal(10, PlayerPrefs.GetInt("BestGoldAmount"));
        Assert.Equal(bestTime, PlayerPrefs.GetFloat("BestPlayTime"));
        Assert.Equal(3, PlayerPrefs.GetInt("BestScore"));
        // A stored 0 must stay the best deaths, not count as "no record".
        Assert.Equal(0, PlayerPrefs.GetInt("BestDeaths"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RankRuleMeetsEachTargetAtItsBoundAndNeverStoresZero()
    {
        var game = Start();
        var manager = GameManager.Instance;
        // The rows sit on the bounds: 50 gold and 900 s count as met, while 49 gold or 901 s count
        // as missed. From rank S, one death alone gives A.
        foreach (var (gold, time, deaths, rank) in new[] { (50, 900f, 0, "S"), (50, 900f, 1, "A"), (49, 900f, 3, "B"), (50, 901f, 4, "C"), (0, 901f, 4, "D") })
        {
            InventoryManager.Instance.TotalGoldAmount = gold;
            manager.SetPlayTime(time);
            manager.Deaths = deaths;
            // Victory is called directly five times without waits, and each call rewrites
            // FinalRankText at once.
            manager.Victory();
            Assert.Equal(rank, Text("FinalRankText"));
        }
        game.Do("wait 3.6");
        // After these runs BestScore is 1, never 0.
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        Assert.Empty(Host.Errors);
    }
}
