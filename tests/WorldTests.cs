/*
 * Play-mode tests that start the game, move the player and check gameplay objects, camera, audio,
 * UI text and rendering helpers after timed waits. Each test calls Start first, so a test begins
 * from a fresh game rather than from what an earlier test left behind. The timings are tight: most
 * asserts sample a state inside a narrow window, so a change to an animation length, cooldown or
 * move speed can move a check outside that window. The static helpers read the player's health, an
 * object's position, sprite name or current animator state on base layer 0.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.PostProcessing;
using Xunit;

public class WorldTests : Play
{
    /// <summary>
    /// The asserts below read health on a 100 scale: a fresh game reads 100, so the 92 after the
    /// spikes is a loss of 8 and the 95 after the bouncer a loss of 5.
    /// </summary>
    static int Hp => playerHealthController.hp.playerCurrentHealth;
    static Vector3 At(string name) => Find(name).transform.position;
    static string Sprite(string name) => Find(name).GetComponent<SpriteRenderer>().sprite.name;
    static bool In(string name, string state) => Find(name).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    /// <summary>
    /// Three clicks half a second apart, enough to step through the dialogue pages these tests
    /// meet.
    /// </summary>
    void Read()
    {
        for (int i = 0; i < 3; i++) { Wait(0.5f); Do("click"); }
    }
    void Walk(string dir, float s)
    {
        // Every point differs from the centre "640 360", which the intro test taps, on one axis
        // only, so the touch pushes the player straight in one direction for s seconds; any other
        // string falls through to the downward point.
        string xy = dir == "right" ? "1000 360" : dir == "left" ? "280 360" : dir == "up" ? "640 700" : "640 20";
        Do("touch " + xy + " " + s);
    }

    [Fact]
    public void ArrowShooterWarnsThenShootsArrowsThatBreakOnWallsAndHurtThePlayer()
    {
        Start();
        Put(-6, -10);
        Wait(4);
        // Standing at (-6, -10) for four seconds, the player is out of the shooter's range, so no
        // arrow may exist yet.
        Assert.Null(Find("Arrow(Clone)"));
        Put(6, -8);
        Wait(1.6f);
        Assert.Equal("shooterWarning", Sprite("ArrowShooter"));
        Wait(0.96f);
        // The arrow is checked at 2.56 s, after the warning sprite at 1.6 s; it must already be to
        // the right of x = 6.
        Assert.True(At("Arrow(Clone)").x > 6);
        Wait(0.3f);
        Assert.Null(Find("Arrow(Clone)"));
        Assert.NotNull(Find("ArrowBreak(Clone)"));
        levelManager.levelMan.StageSelector(1);
        Put(-16, -14);
        Wait(6);
        // Stage 1 is loaded before this check, so the 85 is the health left after standing for six
        // seconds at (-16, -14) on that stage.
        Assert.Equal(85, Hp);
    }

    [Fact]
    public void SpikesRiseAndFallOnlyWhilePlayerIsNearAndHurtWhenNotIdle()
    {
        Start();
        Put(-5, 8);
        Wait(4);
        // Far from the spikes the cycle must not run, so they stay idle however long the player
        // waits.
        Assert.True(In("Spikes", "spikeIdle"));
        Put(0, -10);
        // The 2.9 s and 3.1 s checks frame the moment the spikes rise: health must stay at 100
        // while they are idle and drop to 92 once they are up.
        Wait(2.9f);
        Assert.True(In("Spikes", "spikeIdle"));
        Assert.Equal(100, Hp);
        Wait(0.2f);
        Assert.True(In("Spikes", "spikesUp"));
        Assert.Equal(92, Hp);
        Wait(1.3f);
        Assert.True(In("Spikes", "spikesDown"));
    }

    [Fact]
    public void BouncerReversesOnEveryHitAndHurtsThePlayer()
    {
        Start();
        var b = Find("Bouncer").GetComponent<bounceObject>();
        Put(14.5f, -10);
        Wait(0.3f);
        Assert.Equal(95, Hp);
        // The first hit on the player must turn the bouncer's x direction negative, and the next
        // bounce within 0.6 s turns it positive again.
        Assert.True(b.xDir < 0);
        Wait(0.6f);
        Assert.True(b.xDir > 0);
        Assert.InRange(At("Bouncer").x, 10.7f, 11.2f);
    }

    [Fact]
    public void AttackSwitchFlipsOnceAndOpensGateWhileStepSwitchTogglesLamp()
    {
        Start();
        Put(5, 8);
        Do("tap 1000 360");
        Wait(0.3f);
        Assert.Equal("switchOff", Sprite("AttackSwitch"));
        Assert.Null(Find("Gate"));
        Wait(1.2f);
        // A second attack after the 1.2 s wait must leave the switch off, which shows it flips
        // only once.
        Do("tap 1000 360");
        Wait(0.3f);
        Assert.Equal("switchOff", Sprite("AttackSwitch"));
        Put(9, 2.5f);
        Walk("up", 0.7f);
        Assert.True(Find("Lamp").activeSelf);
        Assert.Equal("switchOff", Sprite("StepSwitch"));
        Put(9, 2.5f);
        Walk("up", 0.7f);
        Assert.False(Find("Lamp").activeSelf);
        // With oneTimeSwitch set, two more steps leave the lamp on: the first step switches it on
        // and the second no longer toggles it.
        Find("StepSwitch").GetComponent<triggerSwitch>().oneTimeSwitch = true;
        for (int i = 0; i < 2; i++) { Put(9, 2.5f); Walk("up", 0.7f); }
        Assert.True(Find("Lamp").activeSelf);
    }

    [Fact]
    public void StepTriggerNeedsTheKeyTakesItOpensTheDoorAndReplaysAfterSave()
    {
        Start();
        Put(11, 4);
        Walk("right", 0.6f);
        Wait(2);
        // Walking into the trigger without the key must leave the door in place.
        Assert.NotNull(Find("LockedDoor"));
        Put(1, 8);
        Do("tap 280 360"); // the walk's release came while paused: this tap still walks
        Do("tap 280 360");
        Wait(0.5f);
        Assert.Equal("Rusty Key", Inventory.inv.items[0].Title);
        Put(11, 4);
        Walk("right", 0.6f);
        Wait(0.1f);
        Assert.True(gameEventManager.geMan.pauseToggle);
        Assert.Null(Find("LockedDoor"));
        // The used key's slot must read ID -1 once the trigger has taken it.
        Assert.Equal(-1, Inventory.inv.items[0].ID);
        Wait(2);
        Put(11, 4);
        Walk("right", 0.6f);
        // After the door is gone, stepping on the trigger again must not spawn the dust effect a
        // second time.
        Assert.Null(Find("DoorDust(Clone)"));
        Wait(2);
        Put(6, 0);
        Walk("right", 0.6f);
        // After the save step at (6, 0), a restart loads the save and the door must already be
        // gone.
        Start();
        Wait(0.1f);
        Assert.Null(Find("LockedDoor"));
    }

    [Fact]
    public void PushBlockMovesOneTileOnceUnlessItsFarSideIsBlocked()
    {
        Start();
        Put(13, 8);
        Walk("right", 1);
        Assert.Equal(new Vector3(15, 8, 0), At("PushBlock"));
        // A slime on the far side is no obstacle.
        var slime = Object.FindObjectsOfType<enemyMovement>()[0];
        // The chained assignment sets both the slime's position and its nextMove to the same
        // point, so it stands on the block's far side without moving off.
        slime.transform.position = slime.nextMove = new Vector3(15, 6.5f, 0);
        Put(15, 10);
        Walk("down", 1);
        Assert.Equal(new Vector3(15, 7, 0), At("PushBlock"));
        // The second push must leave the block at y = 7, since a block moves only once.
        Walk("down", 1);
        Assert.Equal(new Vector3(15, 7, 0), At("PushBlock"));
    }

    [Fact]
    public void PlatformSetsOnPlatformWhileStoodOn()
    {
        Start();
        Put(13.5f, 4);
        Walk("right", 0.7f);
        Assert.True(playerController.pCon.onPlatform);
        Walk("left", 0.7f);
        Assert.False(playerController.pCon.onPlatform);
    }

    [Fact]
    public void TimedIceFlashesInLastThreeSecondsThenVanishesAndIsGoneAtOnceOnceItsEventIsSet()
    {
        Start();
        var ice = Find("MeltingIce").GetComponent<SpriteRenderer>();
        Wait(26.5f);
        // At 26.5 s the ice is still plain white; by 27.5 s it is flashing, and by 30.1 s it has
        // been removed.
        Assert.Equal(Color.white, ice.color);
        Wait(1);
        Assert.NotEqual(Color.white, ice.color);
        Wait(2.6f);
        Assert.Null(Find("MeltingIce"));
        Put(5, 4);
        Walk("right", 0.5f);
        Wait(1.5f);
        Start();
        Wait(0.1f);
        // Once the event has been set by walking right from (5, 4), a restarted game removes the
        // ice at once instead of running the timer.
        Assert.Null(Find("MeltingIce"));
    }

    [Fact]
    public void BoyFollowsThePlayerWithADelayFacingHisWay()
    {
        Start();
        Wait(3);
        var boy = Find("Boy");
        Walk("right", 1.2f);
        // After 1.2 s of walking right the boy still lags behind with x below 1, and three seconds
        // later he must be within 0.5 units of the player.
        Assert.True(boy.transform.position.x < 1);
        Wait(3);
        Assert.True(Vector3.Distance(boy.transform.position, PlayerAt) < 0.5f);
        Assert.Equal(1f, boy.GetComponent<Animator>().GetFloat("input_x"));
        Walk("left", 3);
        Wait(3);
        Assert.Equal(-1f, boy.GetComponent<Animator>().GetFloat("input_x"));
    }

    [Fact]
    public void WhistleFadesOutAndInToAFreshFirstFloorWhoseEliteIsScaledOnce()
    {
        Start();
        Walk("up", 1.5f);
        Read();
        Put(8, -4);
        Walk("right", 0.6f);
        Do("ui InventoryButton");
        Do("ui Warp Whistle");
        Do("ui YesButton");
        Wait(0.5f);
        Assert.True(In("ScreenFader", "fadeOut"));
        Wait(0.6f);
        // Midway through the fade the player is moved to the origin, and the fade then runs out,
        // in and clear.
        Assert.Equal(Vector3.zero, PlayerAt);
        Assert.True(In("ScreenFader", "fadeIn"));
        Wait(1);
        Assert.True(In("ScreenFader", "clear"));
        Assert.False(gameEventManager.geMan.pauseToggle);
        var enemies = Object.FindObjectsOfType<enemyHealthManager>();
        Assert.Contains(enemies, e => e.eliteMonster);
        // Regular enemies must keep 10 max health while the elite reads exactly 64.
        Assert.All(enemies, e => Assert.Equal(e.eliteMonster ? 64 : 10, e.enemyMaxHealth));
    }

    [Fact]
    public void CutSceneShowsTextThenTimelineThenAnimationUntilDone()
    {
        Start();
        levelManager.levelMan.StageSelector(1);
        var pd = Find("CutScene").GetComponent<PlayableDirector>();
        Wait(1);
        Assert.Contains("Narrator: The second floor", Do("state"));
        // The timeline waits paused while the narrator text is shown and plays only after the text
        // has been read.
        Assert.Equal(PlayState.Paused, pd.state);
        Read();
        Wait(0.6f);
        Assert.Equal(PlayState.Playing, pd.state);
        Assert.True(gameEventManager.geMan.pauseToggle);
        Wait(2.6f);
        Assert.True(In("Statue", "sequence1"));
        Assert.False(gameEventManager.geMan.pauseToggle);
        Wait(1.6f);
        Assert.Null(Find("CutScene"));
    }

    [Fact]
    public void CameraPanGoesToTargetHoldsThenReturnsAndFreesTheGame()
    {
        Start();
        Put(1.5f, -4);
        Walk("right", 0.6f);
        Assert.True(gameEventManager.geMan.pauseToggle);
        Wait(2.6f);
        // The camera keeps z = -10 while panned to (3, -14), and it must still be there 1.7 s
        // later, during the hold.
        Assert.Equal(new Vector3(3, -14, -10), At("Main Camera"));
        Wait(1.7f);
        Assert.Equal(new Vector3(3, -14, -10), At("Main Camera"));
        Wait(2.7f);
        Assert.False(gameEventManager.geMan.pauseToggle);
        Assert.Null(Find("CameraPan"));
    }

    [Fact]
    public void CameraRectKeepsSixteenByNineOnAnyScreen()
    {
        Example.Start(false, 1, SaveDir, 1024, 768);
        // A 1024x768 screen fits 16:9 at 1024x576, which is 576/768 = 0.75 of the height, centred
        // with 0.125 bars above and below.
        Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), Find("Main Camera").GetComponent<Camera>().rect);
        Example.Start(false, 1, SaveDir, 2560, 1080);
        // A 2560x1080 screen fits 16:9 at 1920x1080, which is 1920/2560 = 0.75 of the width,
        // centred with 0.125 bars at each side.
        Assert.Equal(new Rect(0.125f, 0, 0.75f, 1), Find("Main Camera").GetComponent<Camera>().rect);
    }

    [Fact]
    public void SoundsAndMusicSwitchAndMuteReachesEverySource()
    {
        Start();
        AudioSource music = Find("Music").GetComponent<AudioSource>(), sfx = Find("SFX").GetComponent<AudioSource>();
        Assert.Equal("floorTheme", music.clip.name);
        Assert.True(music.isPlaying);
        Walk("right", 1);
        Assert.Equal("coin", sfx.clip.name);
        Assert.True(sfx.isPlaying);
        Do("ui MusicToggle");
        // Muting must silence both sources, and unmuting must restore their own volumes, 0.5 for
        // music and 0.8 for effects, rather than one shared value.
        Assert.Equal(0, music.volume + sfx.volume);
        Assert.True(statTracker.st.volumeMuted);
        Do("ui MusicToggle");
        Assert.Equal(0.5f, music.volume);
        Assert.Equal(0.8f, sfx.volume);
        Assert.False(statTracker.st.volumeMuted);
    }

    [Fact]
    public void MenuButtonFlipsMenuOpenOnEachClick()
    {
        Start();
        bool before = buttonRelay.menuOpen;
        Do("ui MenuButton");
        Assert.Equal(!before, buttonRelay.menuOpen);
        Do("ui MenuButton");
        Assert.Equal(before, buttonRelay.menuOpen);
    }

    [Fact]
    public void VersionTextNamesStudioAndVersion()
    {
        Start();
        // The string keeps the literal <br> tag between studio and version.
        Assert.Equal("Northgale Studio <br> Version 1.0.0", Find("VersionText").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void IntroTextTypesEachLineWaitsForATapAndGoesAway()
    {
        Start();
        var text = Find("IntroText").GetComponent<TextMeshProUGUI>();
        Wait(0.2f);
        Assert.InRange(text.text.Length, 1, 20);
        // The expected and actual arguments are swapped on purpose: after 0.2 s the shown text
        // must be a prefix of the full line, which shows it is typed out a character at a time.
        Assert.StartsWith(text.text, "Misha wakes up on the first floor.");
        Wait(2);
        Assert.StartsWith("Misha wakes up on the first floor. \n", text.text);
        Assert.Contains("tap to continue", text.text);
        Do("tap 640 360");
        Wait(1.5f);
        Assert.StartsWith("Find the way down!", text.text);
        Do("tap 640 360");
        // The second tap, on the last line, must remove the intro text at once.
        Assert.Null(Find("IntroText"));
    }

    [Fact]
    public void InvertedMaskDrawsOutsideTheMask()
    {
        Start();
        // Stencil comparison 6 is NotEqual, so the image draws only where the mask has not
        // written.
        Assert.Contains("_StencilComp=6", Example.Inspect("MaskedImage"));
    }

    [Fact]
    public void MaterialFactoryKeepsOneNamedMaterialPerShaderRefusesUnknownAndDisposes()
    {
        Start();
        var f = new MaterialFactory();
        Material m = f.Get("Hidden/MotionVectors");
        Assert.Equal("PostFX - MotionVectors", m.name);
        Assert.Same(Shader.Find("Hidden/MotionVectors"), m.shader);
        // A second Get for the same shader must return the cached instance, and an unknown shader
        // name throws ArgumentException.
        Assert.Same(m, f.Get("Hidden/MotionVectors"));
        Assert.Throws<System.ArgumentException>(() => f.Get("Hidden/Nope"));
        f.Dispose();
        Wait(0.02f);
        // The wait lets Unity destroy the material; Unity's overloaded equality then makes the
        // destroyed object compare equal to null, and the next Get builds a new one.
        Assert.True(m == null);
        Assert.NotSame(m, f.Get("Hidden/MotionVectors"));
    }

    [Fact]
    public void ArrowKeysSpinTheWheelAndClampTheMotionAmount()
    {
        Start();
        Material m = Find("WheelMotion").GetComponent<Renderer>().material;
        float Amount() => m.Values.First(v => v.Key == "_MotionAmount").Value;
        Do("key UpArrow 0.5");
        // About 0.1 after 0.5 s of Up gives a rate of about 0.2 per second, so two more seconds
        // would reach 0.5 but the amount clamps at 0.25; six seconds of Down would fall to -0.95
        // and clamps at -0.25.
        Assert.InRange(Amount(), 0.09f, 0.11f);
        Do("key UpArrow 2");
        Assert.Equal(0.25f, Amount());
        Do("key DownArrow 6");
        Assert.Equal(-0.25f, Amount());
    }

    [Fact]
    public void TextSpawnerSpawnsItsNumberOfYellowAtTexts()
    {
        Start();
        var pro = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(3, pro.Length);
        // Comparing text and colour as one tuple checks both in a single assert for every spawned
        // text.
        Assert.All(pro, t => Assert.Equal(("@", (Color)new Color32(255, 255, 0, 255)), (t.text, t.color)));
        var font = Find("TextSpawner").GetComponent<TMPro.Examples.Benchmark03>().TheFont;
        var spawner = new GameObject("TextSpawner 2").AddComponent<TMPro.Examples.Benchmark03>();
        // Spawn type 1 makes the new spawner use legacy TextMesh, and its texts must share the
        // font's material.
        spawner.SpawnType = 1;
        spawner.NumberOfNPC = 3;
        spawner.TheFont = font;
        Wait(0.02f);
        var meshes = Object.FindObjectsOfType<TextMesh>();
        Assert.Equal(3, meshes.Length);
        Assert.All(meshes, t => Assert.Equal("@", t.text));
        Assert.Same(font.material, meshes[0].GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void PushBlockStaysTowardItsWallAfterAnAttackBrushedThatSide()
    {
        Start();
        Put(16, 9);
        Do("tap 640 20");
        Wait(0.5f);
        Put(13, 8);
        Walk("right", 1);
        // An attack tapped downward beside the block must not stop the later push from moving it
        // right to (15, 8).
        Assert.Equal(new Vector3(15, 8, 0), At("PushBlock"));
    }

    [Fact]
    public void PushBlockSideLeftByThePlayerIsFree()
    {
        Start();
        Put(15, 6.8f);
        Wait(0.1f);
        Put(15, 10);
        Walk("down", 1);
        // After the player leaves the spot below the block at (15, 6.8), that side must be free,
        // so a push from above still moves the block down to y = 7.
        Assert.Equal(new Vector3(15, 7, 0), At("PushBlock"));
    }
}
