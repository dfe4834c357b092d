/*
 * Checks the player's items and movement by driving a game session with text commands and then
 * reading visibility, UI text, transforms, animator flags and audio state. Pickups fire on touch,
 * keys and axes are pressed for a given number of seconds, and the waits let draws, swaps, reloads
 * and mask transitions finish. The waits are matched to those transition times, so changing one of
 * those times breaks these tests. Mask state is a three-entry array: index 0 is the Monster mask,
 * 1 the Story mask and 2 the Level mask, as the pickups show. Every test ends by requiring that no
 * error was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The player's items (flashlight, weapon, ammo, treasure, masks) and moving and looking.</summary>
public class PlayerTests
{
    /// <summary>
    /// ToArray copies IsMaskOn into a new array, so Assert.Equal can compare it entry by entry with
    /// an array literal.
    /// </summary>
    static bool[] MasksOn() => InventoryManager.Instance.MaskHandler.IsMaskOn.ToArray();

    [Fact]
    public void FlashlightIsDrawnOnPickupAndPutAwayWithF()
    {
        var game = Start();
        game.Do("touch FlashlightPickup");
        Assert.False(Shown("FlashlightPickup"));
        Assert.True(Shown("FlashlightUI"));
        // The model is out at once, but the light comes on only when the draw ends, within 1 s.
        Assert.True(Shown("FlashlightModel"));
        Assert.False(Shown("FlashlightLight"));

        game.Do("wait 1");
        Assert.True(Shown("FlashlightLight"));
        Assert.True(Shown("FlashlightOutline"));

        // F puts the flashlight away; one second later the model, light and outline are all
        // hidden.
        game.Do("key F");
        game.Do("wait 1");
        Assert.False(Shown("FlashlightModel"));
        Assert.False(Shown("FlashlightLight"));
        Assert.False(Shown("FlashlightOutline"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FlashlightAndWeaponSwapWithOnlyOneOut()
    {
        var game = Start();
        game.Do("touch WeaponPickup");
        game.Do("wait 1");
        // Picking up the flashlight while the weapon is drawn first leaves the weapon out, and 1.5
        // s later the flashlight has replaced it. Q and F then swap back and forth, and every
        // check finds exactly one of the two out.
        game.Do("touch FlashlightPickup");
        Assert.True(Shown("WeaponModel"));
        Assert.False(Shown("FlashlightModel"));
        game.Do("wait 1.5");
        Assert.False(Shown("WeaponModel"));
        Assert.True(Shown("FlashlightLight"));

        game.Do("key Q");
        game.Do("wait 1.5");
        Assert.True(Shown("WeaponModel"));
        Assert.False(Shown("FlashlightModel"));
        game.Do("key F");
        game.Do("wait 1.5");
        Assert.False(Shown("WeaponModel"));
        Assert.True(Shown("FlashlightLight"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WeaponIsDrawnFullHitsTheWeakPointAndReloads()
    {
        var game = Start();
        game.Do("touch WeaponPickup");
        // A newly picked up weapon has 10 rounds in the magazine and 55 in reserve.
        Assert.Equal("10", Text("MagazineAmmoText"));
        Assert.Equal("55", Text("ReserveAmmoText"));
        Assert.True(Shown("WeaponModel"));
        // The sight appears only once the draw has finished, within 1 s.
        Assert.False(Shown("Sight"));
        game.Do("wait 1");
        Assert.True(Shown("Sight"));

        // The Monster mask brings the enemy out at z = 15, straight ahead, and lets shots hurt it.
        game.Do("touch MonsterMaskPickup");
        game.Do("wait 0.7");
        Assert.True(Shown("Enemy"));
        // Mouse0 is pressed for 0.3 s. Each shot spends one round and its output reports the hit
        // count.
        Assert.Contains("Hits: 1", game.Do("key Mouse0 0.3"));
        Assert.Equal("9", Text("MagazineAmmoText"));
        Assert.Contains("Hits: 2", game.Do("key Mouse0 0.3"));
        Assert.Equal("8", Text("MagazineAmmoText"));

        // Reloading from 8: after 1.5 s the magazine still reads 8, and after 2.1 s it is full at
        // 10. The 2 rounds came out of the reserve, 55 - 2 = 53.
        game.Do("key R 1.5");
        Assert.Equal("8", Text("MagazineAmmoText"));
        game.Do("wait 0.6");
        Assert.Equal("10", Text("MagazineAmmoText"));
        Assert.Equal("53", Text("ReserveAmmoText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AmmoPickupTakesWhatFitsAndStaysUntilEmptied()
    {
        var game = Start();
        game.Do("touch AmmoPickup");
        Assert.Equal("60", Text("ReserveAmmoText"));
        Assert.True(Shown("AmmoPickup"));
        // The reserve is capped at 60. The first touch fills it and the box keeps what is left, so
        // it stays shown; a second touch at the cap takes nothing.
        game.Do("touch AmmoPickup");
        Assert.Equal(60, InventoryManager.Instance.Weapon.CurrentReserveAmmo);
        Assert.True(Shown("AmmoPickup"));

        // Spend five rounds and reload them from the reserve: 55 left, room for the box's last 5.
        game.Do("touch WeaponPickup");
        game.Do("wait 1");
        for (int i = 0; i < 5; i++)
            game.Do("key Mouse0 0.3");
        // 2.1 s covers the reload, which the weapon test shows ends between 1.5 and 2.1 s.
        game.Do("key R 2.1");
        Assert.Equal("55", Text("ReserveAmmoText"));

        game.Do("touch AmmoPickup");
        Assert.Equal("60", Text("ReserveAmmoText"));
        // Taking its last 5 empties the box, and only then is it hidden.
        Assert.False(Shown("AmmoPickup"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TreasureRaisesTheGoldText()
    {
        var game = Start();
        // Each treasure adds 5 gold and hides its pickup.
        game.Do("touch TreasurePickup0");
        Assert.Equal("5", Text("GoldText"));
        Assert.False(Shown("TreasurePickup0"));
        game.Do("touch TreasurePickup1");
        Assert.Equal("10", Text("GoldText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MasksAreWornOnPickupAndSwitchedWithOneOn()
    {
        var game = Start();
        var level = Game.Get<Animator>("LevelMask");
        game.Do("touch LevelMaskPickup");
        // The Animator's On flag is set at the touch, but IsMaskOn shows the mask as worn only
        // after the 1.3 s transition.
        Assert.True(level.GetBool("On"));
        game.Do("wait 1.3");
        // Wearing the Level mask shows its outline and hides LevelPart0 and LevelPart1.
        Assert.Equal(new[] { false, false, true }, MasksOn());
        Assert.True(Shown("LevelMaskUI"));
        Assert.True(Shown("LevelMaskOutline"));
        Assert.False(Shown("LevelPart0"));
        Assert.False(Shown("LevelPart1"));

        game.Do("touch StoryMaskPickup");
        game.Do("wait 1.3");
        // Switching to the Story mask takes the Level mask off, which clears its On flag and its
        // outline and brings LevelPart0 back. It also shows the story overlays, and one entry at
        // most is true at each check.
        Assert.Equal(new[] { false, true, false }, MasksOn());
        Assert.False(level.GetBool("On"));
        Assert.False(Shown("LevelMaskOutline"));
        Assert.True(Shown("LevelPart0"));
        Assert.True(Shown("StoryOverlay0"));
        Assert.True(Shown("StoryOverlay1"));

        game.Do("touch MonsterMaskPickup");
        game.Do("wait 1.3");
        Assert.Equal(new[] { true, false, false }, MasksOn());
        // The Monster mask turns on the EnemyBody renderer and hides the story overlays.
        Assert.True(Game.Get<Renderer>("EnemyBody").enabled);
        Assert.False(Shown("StoryOverlay0"));

        // Alpha3 goes straight from the Monster mask to the Level mask, which turns the enemy's
        // renderer off again.
        game.Do("key Alpha3");
        game.Do("wait 1.3");
        Assert.Equal(new[] { false, false, true }, MasksOn());
        Assert.False(Game.Get<Renderer>("EnemyBody").enabled);
        Assert.False(Shown("LevelPart1"));
        Assert.False(Shown("MonsterMaskOutline"));

        game.Do("key Alpha2");
        game.Do("wait 1.3");
        Assert.Equal(new[] { false, true, false }, MasksOn());
        Assert.True(Game.Get<Animator>("StoryMask").GetBool("On"));
        game.Do("key Alpha1");
        game.Do("wait 1.3");
        Assert.Equal(new[] { true, false, false }, MasksOn());
        Assert.True(Shown("MonsterMaskOutline"));

        // The worn mask's own key takes it off: none on.
        game.Do("key Alpha1");
        game.Do("wait 1.3");
        Assert.Equal(new[] { false, false, false }, MasksOn());
        Assert.False(Game.Get<Animator>("MonsterMask").GetBool("On"));

        // A held d-pad direction toggles its mask once, not again after each transition.
        game.Do("axis DPadLeft 1 2");
        game.Do("wait 1.3");
        // The direction is held for 2 s, longer than one 1.3 s transition, yet the Monster mask
        // ends up on; a second toggle would have left all three masks off.
        Assert.Equal(new[] { true, false, false }, MasksOn());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerWalksBobsStepsAndLooksAndStandsStillWhenPaused()
    {
        var game = Start();
        var player = Game.Find("Player").transform;
        var camera = Game.Find("Camera").transform;
        var steps = AudioManager.Instance.PlayerStepAudioSource;
        // The camera rests 1.6 above the player's origin; the head bob moves it away from this
        // point.
        Assert.Equal(new Vector3(0f, 1.6f, 0f), camera.localPosition);

        // Vertical at 1 for 0.5 s moves the player 1.5 along z, a walk speed of 3 per second. The
        // bob meanwhile moves the camera, flashlight and weapon off their rest points, and the
        // steps play.
        var lines = game.Do("axis Vertical 1 0.5");
        Assert.Contains("PlayerStepAudioSource sound: playing", lines);
        Assert.True(steps.isPlaying);
        Assert.Equal(0f, player.position.x, 3);
        Assert.Equal(1.5f, player.position.z, 2);
        Assert.NotEqual(new Vector3(0f, 1.6f, 0f), camera.localPosition);
        Assert.NotEqual(new Vector3(-0.3f, -0.3f, 0.5f), Game.Find("Flashlight").transform.localPosition);
        Assert.NotEqual(Vector3.zero, Game.Find("WeaponBob").transform.localPosition);
        // Half a second after the input ends, the step sound has stopped.
        game.Do("wait 0.5");
        Assert.False(steps.isPlaying);

        var forward = player.forward;
        // Mouse X turns the player about the vertical axis only, so forward stays level with y =
        // 0.
        game.Do("axis Mouse X 5");
        Assert.NotEqual(forward, player.forward);
        Assert.Equal(0f, player.forward.y, 3);
        var from = player.position;
        game.Do("axis Vertical 1 0.5");
        // After the turn, walking moves the player 1.5 along the new forward.
        Assert.Equal(0f, Vector3.Distance(from + player.forward * 1.5f, player.position), 2);

        // Looking up stops at the clamp, straight up, however long the mouse keeps going.
        game.Do("axis Mouse Y 100 0.2");
        Assert.Equal(1f, camera.forward.y, 3);
        // The 1.0001 bound allows for float error just above 1.
        Assert.True(camera.forward.y <= 1.0001f);
        // Moving down by 20 from straight up leaves y between 0.5 and 1, so the clamp kept none of
        // the extra upward input.
        game.Do("axis Mouse Y -20");
        Assert.True(camera.forward.y < 1f && camera.forward.y > 0.5f);

        // Escape pauses the game. Walking input then neither moves the player nor starts the step
        // sound.
        game.Do("key Escape");
        var at = player.position;
        lines = game.Do("axis Vertical 1 0.5");
        Assert.Equal(at, player.position);
        Assert.False(steps.isPlaying);
        Assert.DoesNotContain("PlayerStepAudioSource sound: playing", lines);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RunAndCrouchKeysChooseTheSpeedCrouchWinning()
    {
        var game = Start();
        var player = Game.Find("Player").transform;
        var controller = Game.Get<PlayerController>("Player");
        // The player faces +z at the start, so the z gained over 1 s of full Vertical input equals
        // the current speed.
        float Walk()
        {
            float z = player.position.z;
            game.Do("axis Vertical 1 1");
            return player.position.z - z;
        }

        Assert.Equal(3f, Walk(), 2);
        game.Do("hold LeftShift");
        Assert.Equal(5f, Walk(), 2);
        Assert.Equal(controller.RunSpeed, controller.CurrentSpeed);
        // A second hold of LeftShift still runs at 5, so holding again does not toggle the run
        // off.
        game.Do("hold LeftShift");
        Assert.Equal(5f, Walk(), 2);
        // Crouching gives 1.5 even while LeftShift is still down, and it stays at 1.5 after
        // LeftShift is released. Releasing LeftControl then returns the player to the walk speed
        // of 3.
        game.Do("hold LeftControl");
        Assert.Equal(1.5f, Walk(), 2);
        Assert.True(controller.IsCrouching);
        game.Do("release LeftShift");
        Assert.Equal(1.5f, Walk(), 2);
        game.Do("release LeftControl");
        Assert.Equal(3f, Walk(), 2);
        Assert.False(controller.IsCrouching);
        Assert.Empty(Host.Errors);
    }
}
