using UnityEngine;
using Xunit;
using static Play;

// The scripts keep static Instances, so tests run one after another, each on a fresh level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part: pause menu and the audio, door and disable triggers.</summary>
public class HostTests
{
    [Fact]
    public void EscapeOpensAndClosesThePauseMenu()
    {
        var game = Start();
        var player = Game.Get<PlayerController>("Player");
        Assert.True(player.CanMove);

        game.Do("key Escape");
        Assert.True(Game.Find("PauseMenu").activeSelf);
        Assert.False(Game.Find("PlayerPanel").activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(player.CanMove);
        Assert.False(Game.Get<CameraController>("Camera").CanRotate);

        game.Do("key Escape");
        Assert.False(Game.Find("PauseMenu").activeSelf);
        Assert.True(Game.Find("PlayerPanel").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(player.CanMove);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AudioDoorAndDisableTriggersActAndAreSpent()
    {
        var game = Start();
        game.Do("touch AudioTrigger");
        var ambient = AudioManager.Instance.AmbientSoundAudioSource;
        Assert.Equal("WindClip", ambient.clip.name);
        Assert.True(ambient.isPlaying);

        game.Do("touch DoorTrigger");
        Assert.True(Game.Get<Animator>("Door0").GetBool("Open"));
        Assert.True(Game.Get<Animator>("Door1").GetBool("Open"));

        game.Do("touch DisableTrigger");
        Assert.False(Game.Find("Barrier0").activeSelf);
        Assert.False(Game.Find("Barrier1").activeSelf);

        foreach (string trigger in new[] { "AudioTrigger", "DoorTrigger", "DisableTrigger" })
            Assert.False(Game.Find(trigger).activeSelf);

        // Each spent trigger is registered with SaveManager: a checkpoint stores it under its name.
        game.Do("touch CheckPoint");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioTrigger"));
        Assert.Equal(1, PlayerPrefs.GetInt("DisableTrigger"));
        Assert.Empty(Host.Errors);
    }
}
