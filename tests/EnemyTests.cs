/*
 * Drives a game session through text commands (touch, wait, key, send) and checks the enemy's
 * spawn, chase, attack and death, the risk meter, the jumpscares, and the story and tutorial
 * panels. It checks them through what is shown, animator states, audio sources and manager fields.
 * Each test starts its own session with Start and finds objects by scene name through Game and
 * Play's helpers. The waits are timed just either side of the durations the game's components use,
 * so changing one of those durations breaks these tests. Every test ends by requiring Host.Errors
 * to be empty, so any error logged during the run fails it.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Enemy, risk zones and jumpscares (EnemyManager), story and tutorial panels.</summary>
public class EnemyTests
{
    /// <summary>
    /// Reads layer 0 of the enemy's Animator only, so states on other layers are not seen.
    /// </summary>
    static bool InState(string state) => Game.Get<Animator>("Enemy").GetCurrentAnimatorStateInfo(0).IsName(state);
    static AudioSource Music => AudioManager.Instance.GameActionMusicAudioSource;

    [Fact]
    public void TreasuresInARiskZoneBringTheEnemyOutWithTheActionMusic()
    {
        var game = Start();
        game.Do("touch RiskZoneEnter");
        game.Do("touch TreasurePickup0");
        // The first treasure in the zone does not bring the enemy out; the second one does.
        Assert.False(Shown("Enemy"));
        game.Do("touch TreasurePickup1");
        Assert.True(Shown("Enemy"));
        Assert.True(EnemyManager.Instance.EnemyActive);
        // Read straight after the touch, with no wait, so the enemy has not yet walked from where
        // it appeared.
        Assert.Equal(20f, Game.Find("Enemy").transform.position.z);
        Assert.True(Music.isPlaying);
        Assert.True(Shown("EnemyRiskUI"));
        // Two seconds later the action music is still playing and audible.
        game.Do("wait 2");
        Assert.True(Music.isPlaying);
        Assert.True(Music.volume > 0f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheEnemyWalksAtThePlayerAndItsHitKillsThePlayer()
    {
        var game = Start();
        game.Do("touch MonsterMaskPickup");
        game.Do("wait 0.7");
        // Two samples of z taken 0.5 s apart must fall, so the enemy walks toward smaller z, where
        // the player starts.
        float z = Game.Find("Enemy").transform.position.z;
        game.Do("wait 0.5");
        Assert.True(Game.Find("Enemy").transform.position.z < z);
        // Three more seconds bring it close enough to be in its Attack state.
        game.Do("wait 3");
        Assert.True(InState("Attack"));

        // The hitbox collider is off until the attack clip's event turns it on.
        Assert.DoesNotContain("HIT!", game.Do("touch EnemyHitbox"));
        game.Do("send Enemy EnableHitbox");
        // The returned output lines carry HIT! once the hitbox is armed, and that hit also
        // disables the PlayerController.
        Assert.Contains("HIT!", game.Do("touch EnemyHitbox"));
        Assert.False(Game.Get<PlayerController>("Player").enabled);
        // One hit a swing; the next swing's event re-arms the hitbox.
        Assert.DoesNotContain("HIT!", game.Do("touch EnemyHitbox"));
        game.Do("send Enemy DisableHitbox");
        game.Do("send Enemy EnableHitbox");
        Assert.Contains("HIT!", game.Do("touch EnemyHitbox"));

        // Death time 2 s, then the defeat wait 1.5 s.
        game.Do("wait 3.4");
        // No time passes between the two hits, so 3.4 s is still short of the 3.5 s total; the
        // next 0.2 s crosses it.
        Assert.False(Shown("DefeatPanel"));
        game.Do("wait 0.2");
        Assert.True(Shown("DefeatPanel"));
        // Deaths is 1 although the player was hit twice, so the count rises per defeat, not per
        // hit.
        Assert.Equal(1, PlayerPrefs.GetInt("Deaths"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FiveWeakPointShotsWithTheMonsterMaskKillTheEnemy()
    {
        var game = Start();
        game.Do("touch WeaponPickup");
        game.Do("touch MonsterMaskPickup");
        game.Do("wait 0.7");
        for (int i = 0; i < 5; i++)
        {
            // Each shot's output reports the running hit count, and the shots are 0.25 s apart.
            Assert.Contains("Hits: " + (i + 1), game.Do("key Mouse0"));
            // The || short-circuits for i > 0, so only the first shot must put the enemy in its
            // Hit state.
            Assert.True(i > 0 || InState("Hit"));
            game.Do("wait 0.25");
        }
        // One second after the fifth hit the enemy is Dead. The death panel is up 4.8 s later and
        // is gone 0.2 s after that, together with the enemy.
        game.Do("wait 1");
        Assert.True(InState("Dead"));
        game.Do("wait 4.8");
        Assert.True(Shown("EnemyDeathPanel"));
        game.Do("wait 0.2");
        Assert.False(Shown("EnemyDeathPanel"));
        Assert.False(Shown("Enemy"));
        Assert.False(EnemyManager.Instance.EnemyActive);
        // The action music is still playing when the enemy is removed and has stopped 1.6 s later.
        Assert.True(Music.isPlaying);
        game.Do("wait 1.6");
        Assert.False(Music.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShotsWithoutTheMonsterMaskOnDoNotCount()
    {
        var game = Start();
        game.Do("touch WeaponPickup");
        game.Do("touch MonsterMaskPickup");
        // Alpha1 is the Monster mask's key, and pressing it with that mask on takes it off again.
        game.Do("wait 1.3");
        game.Do("key Alpha1");
        // Index 0 of IsMaskOn is the Monster mask, the one MonsterMaskPickup puts on.
        Assert.False(InventoryManager.Instance.MaskHandler.IsMaskOn[0]);
        for (int i = 0; i < 5; i++)
        {
            Assert.DoesNotContain("Hits: 1", game.Do("key Mouse0"));
            Assert.False(InState("Hit"));
            game.Do("wait 0.25");
        }
        // Seven seconds later the enemy is still active, so the five shots left it no closer to
        // dying.
        game.Do("wait 7");
        Assert.True(EnemyManager.Instance.EnemyActive);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeavingARiskZoneResetsAndHidesTheRisk()
    {
        var game = Start();
        game.Do("touch RiskZoneEnter");
        Assert.True(Shown("EnemyRiskUI"));
        game.Do("touch TreasurePickup0");
        // One treasure inside the zone reads as 50%; the first test shows that the second treasure
        // brings the enemy out.
        Assert.Equal("50%", Text("EnemyRiskText"));
        // Leaving the zone hides the meter and also zeroes its text and the EnemyRiskActive flag.
        game.Do("touch RiskZoneExit");
        Assert.False(Shown("EnemyRiskUI"));
        Assert.Equal("0%", Text("EnemyRiskText"));
        Assert.False(EnemyManager.Instance.EnemyRiskActive);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AForcedJumpscareShowsPanelAndEnemyThenHidesThem()
    {
        var game = Start();
        // With TriggersLeft at 1, the touched trigger is the one that fires.
        EnemyManager.Instance.TriggersLeft = 1;
        game.Do("touch JumpscareTrigger0");
        Assert.True(Shown("JumpscarePanel"));
        // Timeline: the panel appears at once and the enemy after 0.1 s. The panel is gone by 0.3
        // s, while the enemy stays until 2.0 s, when the trigger is hidden too.
        game.Do("wait 0.1");
        Assert.True(Shown("JumpscareEnemy0"));
        game.Do("wait 0.2");
        Assert.False(Shown("JumpscarePanel"));
        Assert.True(Shown("JumpscareEnemy0"));
        game.Do("wait 1.7");
        Assert.False(Shown("JumpscarePanel"));
        Assert.False(Shown("JumpscareEnemy0"));
        Assert.False(Shown("JumpscareTrigger0"));
        Assert.Equal(1, EnemyManager.Instance.JumpscaresDone);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithTheMinimumMetATriggerShowsNothing()
    {
        var game = Start();
        // The seed makes the result repeatable: with one jumpscare already done, the touch shows
        // nothing and leaves TriggersLeft at 2.
        Random.InitState(1);
        EnemyManager.Instance.JumpscaresDone = 1;
        game.Do("touch JumpscareTrigger0");
        game.Do("wait 0.15");
        Assert.False(Shown("JumpscarePanel"));
        Assert.False(Shown("JumpscareEnemy0"));
        Assert.Equal(2, EnemyManager.Instance.TriggersLeft);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AStoryTriggerShowsEachPanelWithThePlayerFrozen()
    {
        var game = Start();
        var player = Game.Get<PlayerController>("Player");
        game.Do("touch StoryTrigger");
        // Each of the three panels has a 2 s slot and is checked 1 s into it. At that point the
        // previous panel is hidden and movement is locked; 0.1 s after the last slot, both are
        // undone.
        for (int i = 0; i < 3; i++)
        {
            game.Do("wait 1");
            Assert.True(Shown("StoryPanel" + i));
            // For i = 0 the && short-circuits, since there is no earlier panel.
            Assert.False(i > 0 && Shown("StoryPanel" + (i - 1)));
            Assert.False(player.CanMove);
            game.Do("wait 1");
        }
        game.Do("wait 0.1");
        Assert.False(Shown("StoryPanel2"));
        Assert.True(player.CanMove);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATutorialPanelGoesAfterItsTimeOrForANewerOne()
    {
        var game = Start();
        game.Do("touch TutorialTrigger");
        // Picking up the weapon 2 s later replaces TutorialPanel4 with TutorialPanel3 at once.
        // Panel 3 is still up 3.9 s after it appeared and gone by 4.1 s, so its time counts from
        // its own showing.
        Assert.True(Shown("TutorialPanel4"));
        game.Do("wait 2");
        game.Do("touch WeaponPickup");
        Assert.True(Shown("TutorialPanel3"));
        Assert.False(Shown("TutorialPanel4"));
        game.Do("wait 3.9");
        Assert.True(Shown("TutorialPanel3"));
        game.Do("wait 0.2");
        Assert.False(Shown("TutorialPanel3"));
        Assert.Empty(Host.Errors);
    }
}
