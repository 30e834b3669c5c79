/*
 * Tests player movement, combat, health, XP, saving and pausing through the Play base class. Some
 * tests send input strings to Do, others call the singletons directly, such as playerStats.pStats,
 * playerHealthController.hp and gameEventManager.geMan. Time only moves through Wait, so each
 * assert either reads state after a known delay or polls with Until in 0.02 s steps. Tests that
 * call Start twice check what survives a restart. Positions are compared with Near, allowing 0.02
 * per axis, because movement leaves fractional coordinates.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    static playerHealthController Hp => playerHealthController.hp;
    static playerStats Stats => playerStats.pStats;
    static gameEventManager Ge => gameEventManager.geMan;
    static Animator Anim => playerController.pCon.anim;
    /// <summary>
    /// Reads the label on the named object itself, not on a child.
    /// </summary>
    static string Text(string n) => Find(n).GetComponent<TextMeshProUGUI>().text;
    static string Status => UIManager.uiMan.statusText.activeSelf ? UIManager.uiMan.statusValue.text : "";
    /// <summary>
    /// Hit box i is the BoxCollider2D on "attack"+i; its enabled flag shows a swing in progress.
    /// </summary>
    static bool HitBox(int i) => Find("attack" + i).GetComponent<BoxCollider2D>().enabled;
    /// <summary>
    /// Compares the current state of animator layer 0 by name.
    /// </summary>
    static bool Playing(string n, string s) => Find(n).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s);
    static void Near(float x, float y, Vector3 at) { Assert.Equal(x, at.x, 0.02); Assert.Equal(y, at.y, 0.02); }
    /// <summary>
    /// Polls every 0.02 s for up to seconds * 50 steps (500 for the default 10 s), then asserts, so
    /// a timeout fails here.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 10) { for (int i = 0; i < seconds * 50 && !done(); i++) Wait(0.02f); Assert.True(done()); }
    /// <summary>
    /// Uses First, so the scene needs at least one enemy with the matching elite flag.
    /// </summary>
    static enemyHealthManager Slime(bool elite) => UnityEngine.Object.FindObjectsOfType<enemyHealthManager>().First(e => e.eliteMonster == elite);

    void Kill(enemyHealthManager e)
    {
        // Swings at most 40 times while the enemy has health, each time from 1.2 units to its
        // right because it moves.
        for (int i = 0; i < 40 && e.enemyCurrentHealth > 0; i++)
        {
            Put(e.transform.position.x + 1.2f, e.transform.position.y);
            Do("tap 100 360");
            // 0.06 s lets the hit land; a surviving enemy gets another 0.34 s, 0.4 s per swing,
            // while a killing swing returns early.
            Wait(0.06f);
            if (e.enemyCurrentHealth > 0) Wait(0.34f);
        }
    }

    [Fact]
    public void HeldTouchWalksHalfStepsAlongStrongerAxisWithTrail_TapTurnsAndAttacks()
    {
        Start();
        Do("touch 1000 200 1.1");
        Assert.False(HitBox(0));
        GameObject trail = Find("FingerTrail(Clone)");
        // The finger trail sits about 12 units right of the player at a fixed height.
        Assert.Equal(PlayerAt.x + 12, trail.transform.position.x, 0.5);
        Assert.Equal(-5.33, trail.transform.position.y, 0.05);
        Wait(0.3f);
        Assert.True(PlayerAt.x >= 2);
        // The touch is more horizontal than vertical, so only x changes.
        Assert.Equal(0, PlayerAt.y);
        // x * 2 having no fraction to 3 decimals means x lies on the half-step grid: 2.5 * 2 = 5.
        Assert.Equal(0, PlayerAt.x * 2 % 1, 3);
        Vector3 at = PlayerAt;
        Do("tap 640 700");
        // A tap turns and attacks without moving. input_y 1 and input_x 0 give the new facing, and
        // the hit box is off again 0.4 s later.
        Assert.Equal(at, PlayerAt);
        Assert.Equal(1, Anim.GetFloat("input_y"));
        Assert.Equal(0, Anim.GetFloat("input_x"));
        Assert.True(HitBox(0));
        Wait(0.4f);
        Assert.False(HitBox(0));
    }

    [Fact]
    public void DpadShownOnlyInItsScheme_KeysAndPadButtonsSetFacingAndWalk_ZAttacks()
    {
        Start();
        // The first Start uses the touch scheme, where the d-pad stays hidden.
        Assert.False(Find("Dpad").activeSelf);
        Start(dpad: true);
        Assert.True(Find("Dpad").activeSelf);
        Do("key D 1");
        Wait(0.3f);
        Assert.True(PlayerAt.x >= 1);
        Assert.Equal(0, PlayerAt.x * 2 % 1, 3);
        Assert.Equal(0, PlayerAt.y);
        float x = PlayerAt.x;
        Do("hover DpadUp");
        // Hovering DpadUp first makes the touch press that pad button, so only y changes.
        Do("touch 200 360 1");
        Wait(0.3f);
        Assert.Equal(x, PlayerAt.x);
        Assert.True(PlayerAt.y >= 1);
        Do("key Z 0.02");
        Assert.True(HitBox(0));
        Put(13.5f, 4);
        // A key walk right from (13.5,4) lands on a platform and carries the player past 14.5.
        Do("key D 0.8");
        Assert.True(playerController.pCon.onPlatform);
        Assert.True(PlayerAt.x > 14.5f);
    }

    [Fact]
    public void AttackOpensChestFlipsSwitchAndHurtsEnemyByDamagePlusBonus()
    {
        Start();
        Put(4.5f, 7);
        Assert.False(HitBox(0));
        Do("tap 640 700");
        Wait(1);
        Assert.True(Playing("CoinChest", "chestAnimation"));
        int coins = statTracker.st.coins + UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Coin(Clone)");
        // Counts collected coins plus Coin(Clone) objects still lying; the chest gives 9 to 17.
        Assert.InRange(coins, 9, 17);
        Assert.Equal("switchOff", Find("AttackSwitch").GetComponent<SpriteRenderer>().sprite.name);
        // The switch shows switchOff and the gate is destroyed.
        Assert.Null(Find("Gate"));
        enemyHealthManager slime = Slime(false);
        Put(slime.transform.position.x + 1.2f, slime.transform.position.y);
        Do("tap 100 360");
        Wait(0.1f);
        // Slime health 10 minus 4 minus the bonus: with bonus 0, 6 is left and the floating number
        // reads 4.
        Assert.Equal(10 - 4 - Stats.damageBonus, slime.enemyCurrentHealth);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<floatingNumbers>(), n => n.displayNumber.text == "" + (4 + Stats.damageBonus));
    }

    [Fact]
    public void LockedAttackRefused_BarkPowerUpTeachesSavesVanishesAndStaysLearned()
    {
        Start();
        Do("ui BarkButton");
        // Bark is still locked, so pressing its button keeps attack 0 and leaves attack1 inactive.
        Assert.Equal(0, playerAttackTypes.pat.attackNumber);
        Assert.False(Find("attack1").activeSelf);
        Put(5, 4);
        Do("touch 1000 360 0.6");
        Assert.Equal("Misha learned Bark!", Status);
        Assert.Equal(1, playerAttackTypes.pat.attackNumber);
        Assert.True(Find("attack1").activeSelf);
        Assert.False(Find("attack0").activeSelf);
        // Learning Bark also switches to it and gives the Bite button the asserted grey tint.
        Assert.Equal(new Color32(111, 111, 111, 255), (Color32)Find("BiteButton").GetComponent<Image>().color);
        Wait(1.2f);
        // 1.2 s after the pickup the power-up is gone and the game is unpaused.
        Assert.Null(Find("Bark"));
        Assert.False(Ge.pauseToggle);
        Do("tap 640 700"); // the walk's release came while paused: this tap still walks
        Do("tap 640 700");
        Wait(0.3f);
        Assert.NotNull(Find("Flames(Clone)"));
        Do("ui BiteButton");
        Assert.Equal(0, playerAttackTypes.pat.attackNumber);
        // After a restart the power-up stays gone and Bark can still be selected.
        Start();
        Assert.Null(Find("Bark"));
        Do("ui BarkButton");
        Assert.Equal(1, playerAttackTypes.pat.attackNumber);
    }

    [Fact]
    public void DashGoesThreeUnitsOrStopsShortOfWall_PulsesBlocksButtonAndDamage()
    {
        Start();
        Do("touch 640 100 3.3");
        Wait(0.2f);
        Button dash = Find("DashButton").GetComponent<Button>();
        Do("ui DashButton");
        // The button stays non-interactable and the player scaled up while the dash runs; both are
        // restored afterwards.
        Assert.False(dash.interactable);
        Wait(0.1f);
        Assert.True(playerController.pCon.transform.localScale.x > 1.1f);
        Wait(0.6f);
        // The dash moved three units south without costing health.
        Near(0, -11.5f, PlayerAt);
        Assert.Equal(100, Hp.playerCurrentHealth);
        Assert.True(dash.interactable);
        Assert.Equal(1, playerController.pCon.transform.localScale.x);
        Put(22, 0);
        Do("tap 1000 360");
        Do("ui DashButton");
        Wait(0.6f);
        // A dash from (22,0) toward the wall stops at 23 instead of 25.
        Near(23, 0, PlayerAt);
    }

    [Fact]
    public void HitPushesQuarterWithImmunity_WallReturnsToLastTile_UnmovedPushBlockDoesNot()
    {
        Start();
        Put(0, -10);
        Until(() => Hp.playerCurrentHealth < 100);
        // A hit pushes the player a quarter unit on each axis. 0.5 s later it is at (0,-10) again,
        // and it has moved on 0.1 s after that.
        Near(0.25f, -9.75f, PlayerAt);
        Wait(0.5f);
        Near(0, -10, PlayerAt);
        Wait(0.1f);
        Assert.True(PlayerAt.x > 0.1f);
        Put(22, 0);
        Do("touch 1000 360 2");
        Wait(0.3f);
        // Walking into the wall from 22 leaves the player on the last tile, at 23.5.
        Near(23.5f, 0, PlayerAt);
        Put(15, 7);
        Do("touch 640 700 1.5");
        Wait(0.3f);
        Near(15, 9, Find("PushBlock").transform.position);
        // The block moves to (15,9) and the player stays at (15,8), so pushing the block does not
        // trigger the wall return.
        Near(15, 8, PlayerAt);
    }

    [Fact]
    public void CoinsCount_CheckpointSaves_ExitAsksNoResumesYesLoadsNextFloor()
    {
        Start();
        Do("touch 1000 360 1.5");
        // Two coins are picked up on the way and their objects are destroyed.
        Assert.Equal(2, statTracker.st.coins);
        Assert.Null(Find("Coin"));
        Put(6, 0);
        Do("touch 1000 360 0.5");
        Assert.Equal("Checkpoint", Status);
        // The checkpoint writes the coin count to PlayerPrefs.
        Assert.Equal(2, PlayerPrefs.GetInt("coins"));
        Put(15, 0);
        Do("touch 1000 360 0.6");
        Assert.True(Ge.pauseToggle);
        // The exit prompt pauses the game. No removes it and unpauses; Yes loads stage 1 with its
        // boss and boss music and removes the stage 0 objects.
        Assert.Equal("Exit floor 1?", Text("PromptText"));
        Do("ui NoButton");
        Wait(0.1f);
        Assert.Null(Find("PromptText"));
        Assert.False(Ge.pauseToggle);
        Put(15, 0);
        Do("touch 1000 360 0.6");
        Do("ui YesButton");
        Wait(0.1f);
        Assert.Equal(1, levelManager.levelMan.currentStage);
        Assert.NotNull(Find("Frog King(Clone)"));
        Assert.Null(Find("Stage0Objects(Clone)"));
        Assert.Equal("bossTheme", Find("Music").GetComponent<AudioSource>().clip.name);
        Assert.Null(Find("PromptText"));
    }

    [Fact]
    public void FullBellyRefusesSnack_HitFlashesPortraitAndBlocksHits_SnackHealsEightPercent()
    {
        Start();
        Put(4, 0);
        Do("touch 1000 360 0.6");
        // At full health the snack is refused and stays in the scene.
        Assert.Equal("Your belly is already full.", Status);
        Assert.NotNull(Find("Bone Snack"));
        Put(0, -10);
        Until(() => Hp.playerCurrentHealth < 100);
        // A hit costs 8 of 100 and tints the portrait. Health is still 92 one second later, and
        // the next hit brings it to 84.
        Assert.Equal(92, Hp.playerCurrentHealth);
        Assert.Equal(new Color32(189, 72, 72, 255), (Color32)UIManager.uiMan.portrait.color);
        Wait(1);
        Assert.Equal(92, Hp.playerCurrentHealth);
        Until(() => Hp.playerCurrentHealth < 92);
        Assert.Equal(84, Hp.playerCurrentHealth);
        Put(4, 0);
        Do("touch 1000 360 0.6");
        // The snack heals 84 to 92, is removed, and the portrait tint returns to white.
        Assert.Equal(92, Hp.playerCurrentHealth);
        Assert.Null(Find("Bone Snack"));
        Assert.Equal(new Color32(255, 255, 255, 255), (Color32)UIManager.uiMan.portrait.color);
    }

    [Fact]
    public void DeathOffersAd_YesRevivesWithStageMusicThenReadyCloses_NoLoadsTitle()
    {
        Start();
        Put(0, -10);
        // Waits up to 90 s for death; the game pauses, and the ad question appears after about 5
        // s.
        Until(() => Hp.playerCurrentHealth <= 0, 90);
        Assert.True(Ge.pauseToggle);
        Wait(5.1f);
        Assert.StartsWith("Watch an ad", Text("Question"));
        Do("ui AdYesButton");
        // Yes revives at full health with the floor music. 0.6 s later a Ready? question without
        // the No button appears, and its Yes closes the game-over screen and unpauses.
        Assert.Equal(Hp.playerMaxHealth, Hp.playerCurrentHealth);
        Assert.Equal("floorTheme", Find("Music").GetComponent<AudioSource>().clip.name);
        Wait(0.6f);
        Assert.Equal("Ready?", Text("Question"));
        Assert.False(Find("AdNoButton").activeSelf);
        Do("ui AdYesButton");
        Wait(0.1f);
        Assert.Null(Find("GameOver(Clone)"));
        Assert.False(Ge.pauseToggle);
        Until(() => Hp.playerCurrentHealth <= 0, 90);
        Wait(5.1f);
        // The second death takes No, which loads the title scene.
        Do("ui AdNoButton");
        Wait(0.1f);
        Assert.Equal("titleScreen", Host.ActiveScene);
    }

    [Fact]
    public void KillXpCountsUpAndPassingThresholdLevelsUpRefillsAndRaisesBonus()
    {
        Start();
        Kill(Slime(false));
        // XP counts up over time, so right after the kill it is only partway to 10.
        Assert.InRange(Stats.currentXPAmount, 1, 9);
        Wait(0.5f);
        Assert.Equal(10, Stats.currentXPAmount);
        Assert.Equal(1, Stats.currentLevel);
        Kill(Slime(true));
        Until(() => Stats.currentLevel == 2);
        // The elite kill crosses the level-2 threshold, refilling health at a new max of 183 and
        // raising the bonus to 4; XP then finishes counting to 43.
        Assert.Equal(183, Hp.playerMaxHealth);
        Assert.Equal(183, Hp.playerCurrentHealth);
        Assert.Equal(4, Stats.damageBonus);
        Wait(1);
        Assert.Equal(43, Stats.currentXPAmount);
        Assert.Equal(2, Stats.currentLevel);
    }

    [Fact]
    public void HudShowsHealthLevelXp_StatusHidesAfterThreeSeconds_ZoomToggles()
    {
        Start();
        Wait(0.1f);
        Assert.Equal("HP: 100 / 100", Text("HealthText"));
        Assert.Equal("Lv. 1", Text("LevelText"));
        Slider xp = Find("XPBar").GetComponent<Slider>();
        // At level 1 the XP bar's maximum is 20 and it starts empty.
        Assert.Equal(20, xp.maxValue);
        Assert.Equal(0, xp.value);
        Put(0, -10);
        Until(() => Hp.playerCurrentHealth < 100);
        Wait(0.02f);
        // Read 0.02 s after the hit so the text and bar have updated.
        Assert.Equal("HP: 92 / 100", Text("HealthText"));
        Assert.Equal(92, Find("HealthBar").GetComponent<Slider>().value);
        Put(6, 0);
        Do("touch 1000 360 0.6");
        Assert.Equal("Checkpoint", Status);
        Wait(3.1f);
        // The status line hides three seconds after it shows.
        Assert.Equal("", Status);
        Do("ui ZoomToggle");
        Wait(0.02f);
        // Zoom toggles the orthographic size between 10 and 12.
        Assert.Equal(10, Camera.main.orthographicSize);
        Do("ui ZoomToggle");
        Wait(0.02f);
        Assert.Equal(12, Camera.main.orthographicSize);
    }

    [Fact]
    public void CoinsOpenedChestLearnedAttackAndTakenPowerUpSurviveRestart()
    {
        Start();
        Do("touch 1000 360 1.5");
        Put(0, 7);
        Do("tap 640 700");
        Wait(0.5f);
        Put(5, 4);
        Do("touch 1000 360 0.6");
        Wait(1.2f);
        Start();
        Assert.Equal(2, statTracker.st.coins);
        // After the restart the coins, the opened key chest, the unopened coin chest, the removed
        // power-up and the learned Bark all remain.
        Assert.True(Playing("KeyChest", "chestAnimation"));
        Assert.False(Playing("CoinChest", "chestAnimation"));
        Assert.Null(Find("Bark"));
        Do("ui BarkButton");
        Assert.Equal(1, playerAttackTypes.pat.attackNumber);
    }

    [Fact]
    public void WhilePausedPlayerEnemiesTrapsAndTimersStandStill()
    {
        Start();
        Put(15, 0);
        Do("touch 1000 360 0.6");
        // The exit prompt is used only to pause the game.
        Assert.True(Ge.pauseToggle);
        Put(-20, 0);
        Vector3[] before = UnityEngine.Object.FindObjectsOfType<enemyMovement>().Select(e => e.transform.position).ToArray();
        Vector3 bouncer = Find("Bouncer").transform.position;
        destroyOverTime ice = Find("MeltingIce").GetComponent<destroyOverTime>();
        float left = ice.timeToDestroy;
        // While paused, a one-second touch must move nothing: not the player, the enemies or the
        // bouncer, nor the ice timer.
        Do("touch 100 360 1");
        Wait(1);
        Near(-20, 0, PlayerAt);
        Assert.Equal(before, UnityEngine.Object.FindObjectsOfType<enemyMovement>().Select(e => e.transform.position).ToArray());
        Assert.Equal(bouncer, Find("Bouncer").transform.position);
        Assert.Equal(left, ice.timeToDestroy);
        Do("ui NoButton");
        Wait(3);
        Assert.NotEqual(before, UnityEngine.Object.FindObjectsOfType<enemyMovement>().Select(e => e.transform.position).ToArray());
        Until(() => Find("Bouncer").transform.position != bouncer, 2);
        // After No and 3 s, enemies and the bouncer move again and the ice timer has dropped by
        // more than 2.
        Assert.True(ice.timeToDestroy < left - 2);
    }

    [Fact]
    public void XpThresholdIsFloorOfBaseTimesLevelPow17()
    {
        // With base 20 (the level-1 bar maximum), floor(20 * 3^1.7) = floor(129.46) = 129. So 128
        // XP stays at level 3, and one more point reaches level 4.
        int level = 3, threshold = 129;
        Start();
        Stats.XPAdd(threshold - 1);
        Until(() => !Stats.addingXp);
        Wait(0.1f);
        Assert.Equal(level, Stats.currentLevel);
        Stats.XPAdd(1);
        Wait(0.1f);
        Assert.Equal(level + 1, Stats.currentLevel);
        // A large amount stops the level at the last index of toLevelUp.
        Stats.XPAdd(7000);
        Until(() => !Stats.addingXp);
        Wait(0.1f);
        Assert.Equal(Stats.toLevelUp.Length - 1, Stats.currentLevel);
    }

    [Theory]
    [InlineData(599, 1)]
    [InlineData(600, 50)]
    public void XpCountsUpByOneBelow600AndInChunksOf50From600(int amount, int step)
    {
        Start();
        Stats.XPAdd(amount);
        int last = Stats.currentXPAmount;
        // Right after XPAdd the counter has taken exactly one step.
        Assert.Equal(step, last);
        // Each 0.02 s poll may gain at most one step: 600 rises by 50 at a time and 599 by 1, and
        // both finish at the full amount.
        while (Stats.addingXp)
        {
            Wait(0.02f);
            Assert.InRange(Stats.currentXPAmount - last, 0, step);
            last = Stats.currentXPAmount;
        }
        Assert.Equal(amount, Stats.currentXPAmount);
    }

    [Theory]
    [InlineData(2, 8, 6)]
    [InlineData(5, 5, 0)]
    public void HitDealsDamageLessArmorAndNothingDuringFlash(int armor, int damage, int lost)
    {
        Start();
        Stats.armor = armor;
        Hp.PlayerDamaged(damage);
        // Damage is reduced by armor: 8 - 2 = 6 with armor 2, and nothing when armor equals
        // damage. A hit 0.2 s later is ignored during the flash, and one at 0.8 s costs 20 -
        // armor.
        Assert.Equal(100 - lost, Hp.playerCurrentHealth);
        Wait(0.2f);
        Hp.PlayerDamaged(20);
        Assert.Equal(100 - lost, Hp.playerCurrentHealth);
        Wait(0.6f);
        Hp.PlayerDamaged(20);
        Assert.Equal(100 - lost - (20 - armor), Hp.playerCurrentHealth);
    }

    [Theory]
    [InlineData(50, 8, 58)]
    [InlineData(95, 8, 100)]
    public void HealingIsCappedAtMaxHealth(int current, int heal, int after)
    {
        Start();
        Hp.playerCurrentHealth = current;
        // Healing adds to current health but stops at max: 50 + 8 = 58, while 95 + 8 gives 100.
        Hp.PlayerHealed(heal);
        Assert.Equal(after, Hp.playerCurrentHealth);
    }

    [Fact]
    public void SaveKeepsEventsStageLevelXpAndCoinsForNextStart()
    {
        Start();
        Assert.Equal(0, levelManager.levelMan.currentStage);
        Ge.EventSetter(33);
        levelManager.levelMan.StageSelector(1);
        Stats.XPAdd(70);
        Until(() => !Stats.addingXp);
        Wait(0.1f);
        statTracker.st.coins = 7;
        int max = Hp.playerMaxHealth;
        // Saves event 33, stage 1, 70 XP and 7 coins, then restarts; event 34 must stay unset.
        Ge.Save();
        Start();
        Assert.True(Ge.EventChecker(33));
        Assert.False(Ge.EventChecker(34));
        Assert.Equal(1, levelManager.levelMan.currentStage);
        Assert.NotNull(Find("Frog King(Clone)"));
        // floor(20 * 2^1.7) = 64 ≤ 70 < 129, so level 3 comes back, with current health equal to
        // the saved max.
        Assert.Equal(3, Stats.currentLevel);
        Assert.Equal(70, Stats.currentXPAmount);
        Assert.Equal(7, statTracker.st.coins);
        Assert.Equal(max, Hp.playerMaxHealth);
        Assert.Equal(max, Hp.playerCurrentHealth);
    }

    [Fact]
    public void PauseEverythingFlipsAndFreezesDpadWalkAndArrowShooter()
    {
        Start(dpad: true);
        Put(6, -6);
        // PauseEverything toggles the pause flag, and the second call below resumes.
        Ge.PauseEverything();
        Assert.True(Ge.pauseToggle);
        Do("key A 1");
        Wait(2);
        Near(6, -6, PlayerAt);
        // While paused the key walk leaves the player in place and the shooter keeps its shooter
        // sprite. After resuming, an arrow appears within 3 s and walking left works.
        Assert.Equal("shooter", Find("ArrowShooter").GetComponent<SpriteRenderer>().sprite.name);
        Ge.PauseEverything();
        Assert.False(Ge.pauseToggle);
        Until(() => Find("Arrow(Clone)") != null, 3);
        Do("key A 1");
        Assert.True(PlayerAt.x < 6);
    }
}
