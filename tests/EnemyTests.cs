/*
 * Play-through tests for enemy behaviour. Each test starts a run through the Play base, moves the
 * player with Put, taps or clicks with Do and advances game time with Wait. It then checks enemy
 * positions, animator flags, health, damage and spawned objects. Floor2 brings a run to stage 1
 * and its bosses, and Scaled computes the stage formula floor(base × multiplier^power) that the
 * expected numbers follow. Enemies are found through FindObjectsOfType or by scene name, so the
 * tests depend on those names.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
    static int HP => playerHealthController.hp.playerCurrentHealth;
    static enemyHealthManager[] Enemies() => UnityEngine.Object.FindObjectsOfType<enemyHealthManager>();
    /// <summary>
    /// Takes the first enemy whose eliteMonster flag matches, so with several of one kind the pick
    /// follows FindObjectsOfType's order. First throws when none matches.
    /// </summary>
    static enemyHealthManager Slime(bool elite) => Enemies().First(e => e.eliteMonster == elite);
    static Transform T(string name) => Find(name).transform;
    /// <summary>
    /// Rounds base × multiplier^power down. Scaled(5, 2, 1.2) is floor(5 × 2.297) = 11, and
    /// Scaled(10, 3, 1.7) is floor(64.73) = 64.
    /// </summary>
    static int Scaled(float b, float m, float p) => (int)Math.Floor(b * Math.Pow(m, p));

    /// <summary>
    /// Runs first right after the stage switch, before any waiting. It then clicks three times,
    /// half a second apart, and checks the game is left unpaused, so callers begin with stage 1
    /// running.
    /// </summary>
    void Floor2(bool dpad = false, Action first = null)
    {
        Start(dpad);
        levelManager.levelMan.StageSelector(1);
        first?.Invoke();
        Wait(1);
        for (int i = 0; i < 3; i++) { Do("click"); Wait(0.5f); }
        Wait(2.5f);
        Assert.False(gameEventManager.geMan.pauseToggle);
    }

    [Fact]
    public void SlimesIdleFarAwayWanderNearbyThenChaseAttackAndAreKnockedBack()
    {
        Start();
        Transform elite = Slime(true).transform, slime = Slime(false).transform;
        // After 3 s, the elite at (-22, 2), 12 units off, must not have moved, while the slime at
        // (-18, -2), 8 units off, must have wandered.
        Put(-10, -2);
        Wait(3);
        Assert.Equal(new Vector3(-22, 2, 0), elite.position);
        Assert.NotEqual(new Vector3(-18, -2, 0), slime.position);
        Wait(1);
        Vector3 s = slime.position;
        Put(s.x, s.y + 2);
        Wait(0.1f);
        Assert.True(slime.GetComponent<Animator>().GetBool("isAttacking"));
        // Over 150 frames of 0.02 s (3 s), closest tracks how near the slime came below the
        // player. jump tracks the largest single-frame drop in its y, which should be the 0.5
        // knock-back.
        float closest = 2, jump = 0, last = slime.position.y;
        for (int i = 0; i < 150; i++)
        {
            Wait(0.02f);
            closest = Math.Min(closest, PlayerAt.y - slime.position.y);
            jump = Math.Max(jump, last - slime.position.y);
            last = slime.position.y;
        }
        Assert.True(closest < 1.5f);
        Assert.Equal(0.5f, jump, 2);
    }

    [Fact]
    public void SlimeChasesAlongItsLargerGap_BumpingASlimeKnocksBothBack_BumpingAWallTurnsItBackAStep()
    {
        Start();
        enemyMovement slime = Slime(false).GetComponent<enemyMovement>(), elite = Slime(true).GetComponent<enemyMovement>();
        Put(-14, -1);
        // Waits at most 100 frames (2 s) for the slime to leave (-18, -2). The player at (-14, -1)
        // is 4 away in x and 1 in y, so the chase must run along x and keep y at -2.
        for (int i = 0; i < 100 && slime.transform.position == new Vector3(-18, -2, 0); i++) Wait(0.02f);
        Wait(0.2f);
        Assert.Equal(-2, slime.transform.position.y);
        Assert.True(slime.transform.position.x > -18);
        float x = slime.transform.position.x;
        // Setting the elite 0.7 to the slime's right makes them overlap. One frame later the slime
        // must sit 0.5 left of x.
        elite.transform.position = slime.transform.position + new Vector3(0.7f, 0, 0);
        Wait(0.02f);
        Assert.Equal(x - 0.5f, slime.transform.position.x, 3);
        Assert.Equal(1000, elite.GetComponent<Rigidbody2D>().mass);
        Wait(1);
        slime.transform.position = new Vector3(-20.8f, -6, 0);
        Wait(0.02f);
        // nextMove must be one unit further along -x than the slime's new spot: -20.8 - 1 = -21.8.
        Assert.Equal(new Vector3(-21.8f, -6, 0), slime.nextMove);
    }

    [Fact]
    public void EliteShowsItsLabel_HitSlimeFlashesAndShowsItsBar()
    {
        Start();
        var elite = Slime(true);
        Assert.True(elite.GetComponentInChildren<TMPro.TextMeshProUGUI>().gameObject.activeSelf);
        var slime = Slime(false);
        Assert.Null(slime.GetComponentInChildren<UnityEngine.UI.Slider>());
        Put(-18, -1);
        Do("tap 640 300");
        // Polls up to 10 frames for the first hit. A bar showing 5 of 10 means the tap took 5
        // health, and the bar must only appear after that hit.
        for (int i = 0; i < 10 && slime.enemyCurrentHealth == 10; i++) Wait(0.02f);
        var bar = slime.GetComponentInChildren<UnityEngine.UI.Slider>();
        Assert.Equal(10, bar.maxValue);
        Assert.Equal(5, bar.value);
        Assert.Null(slime.GetComponentInChildren<TMPro.TextMeshProUGUI>());
        // Right after the hit the sprite shows the flash colour, and 0.4 s later it must show the
        // second colour below.
        Assert.Equal(new Color32(255, 100, 100, 110), (Color32)slime.GetComponent<SpriteRenderer>().color);
        Wait(0.4f);
        Assert.Equal(new Color32(165, 83, 83, 255), (Color32)slime.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void TouchHurtsByScaledDamageKnocksBackWithDpadAndOrbsBreakOnHit()
    {
        Start(dpad: true);
        Put(-18, 0);
        int hp = HP;
        float push = 0;
        // Polls up to 150 frames until the first touch damage. push keeps the farthest the player
        // got from the put point and is checked at the end.
        for (int i = 0; i < 150 && HP == hp; i++)
        {
            Wait(0.02f);
            push = Math.Max(push, (PlayerAt - new Vector3(-18, 0, 0)).magnitude);
        }
        Assert.Equal(hp - 6, HP);

        Floor2(dpad: true);
        Vector3 d = T("Dragon").position;
        Put(d.x, d.y + 1.5f);
        hp = HP;
        for (int i = 0; i < 500 && HP == hp; i++) Wait(0.02f);
        Wait(0.02f);
        Assert.Equal(hp - Scaled(5, 2, 1.2f), HP);
        // MageAndDragonFollowPrepareThenFireLaserOrOrbsDragonAlwaysOrbs expects eight orbs from
        // the dragon's volley. Finding 1 to 7 is read here as some having broken on hit.
        int orbs = UnityEngine.Object.FindObjectsOfType<enemyDamageController>().Count(o => o.destroyOnHit);
        Assert.InRange(orbs, 1, 7);
        Assert.True(push > 0.2f, "no knock-back on touch in the click-to-move scheme");
    }

    [Fact]
    public void JumperMarksPlayerSpotJumpsUpAndLandsThereWithDust()
    {
        Floor2();
        Put(0, 11);
        Transform boss = T("JumperBoss(Clone)");
        Wait(3.1f);
        GameObject mark = Find("JumpTarget");
        Assert.True(mark.activeSelf);
        Assert.Equal(PlayerAt, mark.transform.position);
        Assert.Null(Find("DustBurst(Clone)"));
        float top = 0;
        // Polls up to 200 frames (4 s) until the boss stands exactly on the player. top keeps its
        // highest y, expected to be 16, five above the player's 11.
        for (int i = 0; i < 200 && boss.position != PlayerAt; i++) { Wait(0.02f); top = Math.Max(top, boss.position.y); }
        Assert.Equal(16, top, 2);
        Assert.Equal(PlayerAt, boss.position);
        Assert.NotNull(Find("DustBurst(Clone)"));
        Assert.False(mark.activeSelf);
    }

    [Fact]
    public void FrogAttacksEverySevenPointTwoSecondsThenFasterAndRedBelowHalfAndHurtsOnTouch()
    {
        Floor2();
        var look = Find("FrogSprite");
        var anim = look.GetComponent<Animator>();
        var frog = Find("Frog King(Clone)").GetComponent<enemyHealthManager>();
        bool was = false;
        // Returns Time.time of the next frame on which frogAttack starts, polling up to 1000
        // frames (20 s), or 0 if none starts. was lives outside the lambda, so a state still
        // playing from the last call is not counted twice.
        Func<float> next = () =>
        {
            for (int i = 0; i < 1000; i++)
            {
                Wait(0.02f);
                bool now = anim.GetCurrentAnimatorStateInfo(0).IsName("frogAttack");
                if (now && !was) { was = true; return Time.time; }
                was = now;
            }
            return 0;
        };
        float a = next();
        // Attack starts must be 7.2 s apart at full health (5 + 2.2) and 5.7 s apart (3.5 + 2.2)
        // once below half, each to one decimal.
        Assert.Equal(5 + 2.2f, next() - a, 1);
        Put(15, 13.5f);
        for (int i = 0; i < 4; i++) { Do("tap 640 300"); Wait(0.4f); }
        Assert.Equal(20, frog.enemyCurrentHealth);
        Assert.Contains("Frog King", Find("BossName").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(new Color32(255, 170, 155, 255), (Color32)look.GetComponent<SpriteRenderer>().color);
        a = next();
        Assert.Equal(3.5f + 2.2f, next() - a, 1);
        int hp = HP;
        Put(15, 14);
        float moved = 0;
        // moved keeps the player's largest distance from y 14 over 10 frames. The touch must cost
        // Scaled(8, 2, 1.13) = 17 health and push 0.25.
        for (int i = 0; i < 10; i++) { Wait(0.02f); moved = Math.Max(moved, Math.Abs(PlayerAt.y - 14)); }
        Assert.Equal(hp - Scaled(8, 2, 1.13f), HP);
        Assert.Equal(0.25f, moved, 2);
    }

    [Fact]
    public void MageAndDragonFollowPrepareThenFireLaserOrOrbsDragonAlwaysOrbs()
    {
        Floor2();
        Transform mage = T("MageRoot(Clone)"), dragon = T("DragonRoot(Clone)");
        Assert.True(mage.position.x > -12 && dragon.position.x < 12);
        Assert.Equal(8, mage.position.y);
        Animator m = Find("Mage").GetComponent<Animator>(), d = Find("Dragon").GetComponent<Animator>();
        // PauseEverything is called twice. The 10 s between the calls must pass with no prep,
        // attack, laser or orb. Then, 4.2 s after the second call, both must be preparing, and 3 s
        // later attacking.
        gameEventManager.geMan.PauseEverything();
        Wait(10);
        Assert.False(m.GetBool("attackPrep") || m.GetBool("attacking") || m.transform.GetChild(0).gameObject.activeSelf);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<enemyDamageController>(), o => o.destroyOnHit);
        gameEventManager.geMan.PauseEverything();
        Wait(4.2f);
        Assert.True(m.GetBool("attackPrep") && d.GetBool("attackPrep"));
        Wait(3);
        Assert.True(m.GetBool("attacking") && d.GetBool("attacking"));
        var orbs = UnityEngine.Object.FindObjectsOfType<enemyDamageController>().Where(o => o.destroyOnHit).ToList();
        Assert.Equal(8, orbs.Count(o => Vector3.Distance(o.transform.position, dragon.position) < 3));
        Assert.False(d.transform.GetChild(0).gameObject.activeSelf);
        bool laser = m.transform.GetChild(0).gameObject.activeSelf;
        // The XOR fails if the mage showed both the laser and orbs, or neither.
        Assert.True(laser ^ orbs.Any(o => Vector3.Distance(o.transform.position, mage.position) < 3));
    }

    [Fact]
    public void CentipedeHeadMovesByTilesAndBodyTrailsOneTileBehindWithTail()
    {
        // The tail is killed while the snake still waits, before its first move.
        Floor2(false, () => { Wait(0.1f); T("Body 2").GetComponent<enemyHealthManager>().HurtEnemy(99); });
        Assert.Null(Find("Body 2"));
        Transform[] parts = { T("Centipede"), T("Body 0"), T("Body 1") };
        Vector3 start = parts[0].position;
        float gap = 1;
        // watch advances the given number of 0.02 s frames. gap keeps the smallest distance
        // between neighbouring pieces: head to Body 0, and Body 0 to Body 1.
        Action<int> watch = frames =>
        {
            for (int i = 0; i < frames; i++)
            {
                Wait(0.02f);
                for (int p = 1; p < 3; p++) gap = Math.Min(gap, Vector3.Distance(parts[p].position, parts[p - 1].position));
            }
        };
        watch(500);
        Assert.True(Vector3.Distance(start, parts[0].position) >= 1);
        Assert.True(gap > 0.6f, "body pieces pile onto one tile, gap " + gap);
        Assert.Equal("centipedeTail", parts[2].GetComponent<SpriteRenderer>().sprite.name);
        // The dragon in the head's way mid-move: the head snaps back, and the body with it.
        Vector3 a, b;
        // Waits for a frame in which the head moved and takes the sign of each axis as its
        // direction.
        do { a = parts[0].position; Wait(0.02f); b = parts[0].position; } while (a == b);
        Vector3 d = new Vector3(Math.Sign(b.x - a.x), Math.Sign(b.y - a.y), 0);
        // Puts the dragon on the rounded tile half a step ahead. For a head moving from a = (3, 5)
        // to b = (3.2, 5), d = (1, 0) and the dragon goes to (round(3.7), 5) = (4, 5).
        T("DragonRoot(Clone)").position = new Vector3((float)Math.Round(b.x + d.x * 0.5f), (float)Math.Round(b.y + d.y * 0.5f), 0);
        watch(150);
        Assert.True(gap > 0.6f, "body pieces pile onto the head, gap " + gap);
        // The new tail killed mid-move, then the last piece: the piece in front takes the tail's
        // sprite, and the snake, then the head alone, goes on.
        for (int p = 2; p > 0; p--)
        {
            parts[p].GetComponent<enemyHealthManager>().HurtEnemy(99);
            Wait(1.1f);
            if (p > 1) Assert.Equal("centipedeTail", parts[p - 1].GetComponent<SpriteRenderer>().sprite.name);
            start = parts[0].position;
            Wait(3);
            Assert.NotEqual(start, parts[0].position);
        }
    }

    [Fact]
    public void RoomOpensItsDoorAndShowsRewardOnceBothSlimesAreGone()
    {
        Start();
        Put(-20, 0);
        // Taps at (700, 360) every 0.3 s, at most 200 times (60 s), until EnemyRoom is gone. While
        // fewer than two kills are counted, the door must stay active.
        for (int i = 0; i < 200 && Find("EnemyRoom") != null; i++)
        {
            if (statTracker.st.kills < 2) Assert.True(Find("RoomDoor").activeSelf);
            Do("tap 700 360");
            Wait(0.3f);
        }
        Assert.Equal(2, statTracker.st.kills);
        Assert.False(Find("RoomDoor").activeSelf);
        Assert.True(Find("RoomReward").activeSelf);
    }

    [Fact]
    public void HealthAndXpScaleByStagePowersCountingStageZeroAsOneAndElitesTwoHigher()
    {
        Start();
        Assert.Equal(2, Enemies().Select(e => e.eliteMonster).Distinct().Count());
        foreach (var e in Enemies())
        {
            // At stage 0 the multiplier is 1, or 3 for elites. A slime gets 10 health and 10 xp,
            // and an elite gets Scaled(10, 3, 1.7) = 64 health and Scaled(11, 3, 1.02) = 33 xp.
            int m = e.eliteMonster ? 3 : 1;
            Assert.Equal(Scaled(10, m, 1.7f), e.enemyMaxHealth);
            Assert.Equal(Scaled(e.eliteMonster ? 11 : 10, m, 1.02f), e.xpToGive);
        }
        levelManager.levelMan.StageSelector(1);
        Wait(0.1f);
        foreach (var e in Enemies().Where(e => !e.eliteMonster))
        {
            // Stage 1 values are fixed (max health, xp) pairs chosen by name. Bosses get 40 and
            // other plain enemies 20.
            var b = e.name == "Centipede" ? (30, 25) : e.name.StartsWith("Body") ? (10, 5) : e.name == "Big Slime" ? (60, 60) : (e.isBoss ? 40 : 20, e.isBoss ? 40 : 20);
            Assert.Equal(b, (e.enemyMaxHealth, e.xpToGive));
        }
    }

    [Fact]
    public void ContactDamageScalesWithStagePlusOneToThePower1_2()
    {
        Start();
        Assert.Equal(9, Slime(true).GetComponent<enemyDamageController>().enemyDamageAmount);
        Floor2();
        // Waits 7.2 s so that orbs and the laser exist, since Of throws through First otherwise.
        // Scaled gives 13, 22, 11 and 16 for the centipede, big slime, orb and laser.
        Wait(7.2f);
        var dmg = UnityEngine.Object.FindObjectsOfType<enemyDamageController>();
        int Of(string n) => dmg.First(c => c.name.StartsWith(n)).enemyDamageAmount;
        Assert.Equal(Scaled(6, 2, 1.2f), Of("Centipede"));
        Assert.Equal(Scaled(10, 2, 1.2f), Of("Big Slime"));
        Assert.Equal(Scaled(5, 2, 1.2f), Of("Orb"));
        Assert.Equal(Scaled(7, 2, 1.2f), Of("Laser"));
    }
}
