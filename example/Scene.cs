// The scene and the prefabs that the Unity Inspector would hold, made from the game's own classes.
// Unity's part only: objects, components, Inspector values, animator controllers and button
// wiring. No game logic lives here.
using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scene and its prefabs in code. After Build, Canvas holds the UI root and Player holds
/// the player object, both as static fields.
/// </summary>
public static class Scene
{
    public static GameObject Canvas, Player;
    static GameObject hud;

    /// <summary>Builds the main scene; clickToMove picks the d-pad control scheme.</summary>
    public static void Build(bool clickToMove)
    {
        // MainScene is passed to the host as a callback rather than called here.
        Host.BuildScene(() => MainScene(clickToMove));
    }

    // ---- small builders -------------------------------------------------------------------

    static GameObject Obj(string name, Vector3 pos, GameObject parent = null, string tag = null)
    {
        // The parent is set before the position, and position is in world space, so pos is where
        // the object ends up whatever the parent.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = pos;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// UI objects get a RectTransform. Passing active false creates panels that stay hidden until
    /// game code shows them.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// trigger chooses between a solid collider and one that only reports overlaps.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    static SpriteRenderer Sprite(GameObject go, string sprite)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = UnityEngine.Sprite.Create(sprite);
        return r;
    }

    static AudioSource Audio(GameObject go, string clip, float length = 0.3f)
    {
        var a = go.AddComponent<AudioSource>();
        // The clip length is in seconds and defaults to 0.3.
        a.clip = AudioClip.Create(clip, length);
        return a;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The listener calls the named method on target, with arg when one is given. With a null
    /// target the button has no listener, which the d-pad buttons use.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Object target, string method, object arg = null)
    {
        GameObject b = Ui(name, parent);
        b.AddComponent<Image>();
        var button = b.AddComponent<Button>();
        if (target != null) button.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    /// <summary>
    /// Each call makes a new prefab whose sprite shares its name and which destroys itself after
    /// life seconds (0.5 by default).
    /// </summary>
    static GameObject Vfx(string name, float life = 0.5f)
    {
        GameObject p = Host.Prefab(name);
        Sprite(p, name);
        Add<destroyOverTime>(p).timeToDestroy = life;
        return p;
    }

    /// <summary>
    /// The slider's Fill child is its fill rect, so the fill's size follows the value.
    /// </summary>
    static Slider Bar(string name, GameObject parent)
    {
        GameObject s = Ui(name, parent);
        var slider = s.AddComponent<Slider>();
        GameObject fill = Ui("Fill", s);
        fill.AddComponent<Image>();
        slider.fillRect = (RectTransform)fill.transform;
        return slider;
    }

    /// <summary>
    /// Solid walls are named "Collision" unless a name is given.
    /// </summary>
    static GameObject Wall(string name, GameObject parent, float x, float y, float w, float h)
    {
        GameObject wall = Obj("Collision", new Vector3(x, y, 0), parent);
        Box(wall, w, h, false);
        if (name != null) wall.name = name;
        return wall;
    }

    /// <summary>
    /// Encloses the rectangle with four one-unit-thick walls just outside it. Border(-30, 24, -16,
    /// 14) gives w 54, h 30 and centre (-3, -1): the top wall sits at y 14.5 and is 56 wide, the +2
    /// covering the corners, and the side walls sit at x -30.5 and 24.5 and are 30 tall.
    /// </summary>
    static void Border(GameObject tiles, float minX, float maxX, float minY, float maxY)
    {
        float w = maxX - minX, h = maxY - minY, cx = (minX + maxX) / 2, cy = (minY + maxY) / 2;
        Wall(null, tiles, cx, maxY + 0.5f, w + 2, 1);
        Wall(null, tiles, cx, minY - 0.5f, w + 2, 1);
        Wall(null, tiles, minX - 0.5f, cy, 1, h);
        Wall(null, tiles, maxX + 0.5f, cy, 1, h);
    }

    // ---- the main scene -------------------------------------------------------------------

    static void MainScene(bool clickToMove)
    {
        GameObject prompt, enemyBar, bossBar, gameOver, floating, coin, shop, questUI, itemIcon, toolTip, slot;
        // The prefabs are built first because the HUD, the inventory and the player take
        // references to them.
        Prefabs(out prompt, out enemyBar, out bossBar, out gameOver, out floating, out coin, out shop, out questUI, out itemIcon, out toolTip, out slot);

        Canvas = new GameObject("Canvas", typeof(RectTransform));
        hud = Ui("HUD", Canvas);
        var ui = Add<UIManager>(hud);
        ui.healthBar = Bar("HealthBar", hud);
        ui.healthText = Text("HealthText", hud);
        // StatusText starts hidden, and Status prints it only once game code shows it.
        GameObject status = Ui("StatusText", hud, false);
        ui.statusText = status;
        ui.statusValue = Text("StatusValue", status);
        ui.xpBar = Bar("XPBar", hud);
        ui.levelText = Text("LevelText", hud);
        ui.portrait = Ui("Portrait", hud).AddComponent<Image>();
        ui.prompt = prompt;
        ui.enemyHPBar = enemyBar;
        ui.bossHPBar = bossBar;
        Ui("MenuButton", hud).AddComponent<buttonRelay>();
        var version = Text("VersionText", hud);
        Add<appversion>(version.gameObject);

        // The managers come first, so their Start runs before the stage's.
        GameObject events = Obj("GameEventManager", Vector3.zero);
        var ge = Add<gameEventManager>(events);
        ge.itemPickUpVFX = Vfx("PickUpVFX");
        ge.enemyDeathEffect = Vfx("EnemyDeathEffect");
        ge.hpDrop = Heart();
        ge.dustBurst = Vfx("DustBurst");
        ge.coin = coin;
        ge.floatingNumber = floating;
        Add<statTracker>(Obj("StatTracker", Vector3.zero));

        GameObject sfx = Obj("SFX", Vector3.zero);
        Audio(sfx, "sfx");
        var sc = Add<sfxController>(sfx);
        // The order of this array fixes each clip's index: 0 is dash, 5 is door and 10 is
        // enemyDeath.
        string[] sounds = { "dash", "hit", "powerUp", "step", "switch", "door", "bark", "coin", "chest", "found", "enemyDeath" };
        sc.sfxList = Array.ConvertAll(sounds, n => AudioClip.Create(n, 0.3f));
        Add<volumeLevels>(sfx).defaultAudio = 0.8f;
        GameObject music = Obj("Music", Vector3.zero);
        Audio(music, "none");
        var mc = Add<musicController>(music);
        // The track order fixes the indices: 0 is floorTheme, 1 is bossTheme and 2 is
        // gameOverTheme. The stages set musicTrack to 0 and 1.
        mc.trackList = new[] { AudioClip.Create("floorTheme", 60), AudioClip.Create("bossTheme", 60), AudioClip.Create("gameOverTheme", 10) };
        Add<volumeLevels>(music).defaultAudio = 0.5f;
        var vm = Add<volumeManager>(Obj("VolumeManager", Vector3.zero));
        vm.currentVolumeLevel = 1;

        GameObject dm = Obj("DialogueManager", Vector3.zero);
        Audio(dm, "typewriter", 0.02f);
        var talking = new AnimatorController("dialog_idle");
        talking.State("dialog_animation", 0.3f, false);
        Add<Animator>(dm).runtimeAnimatorController = talking;
        var dman = Add<dialogueManager>(dm);
        // The dialogue box and its name plate start inactive, and Status reads them only while
        // they are active.
        dman.dialogueBox = Ui("DialogueBox", Canvas, false);
        dman.dText = Text("DialogueText", dman.dialogueBox);
        dman.namePlate = Ui("NamePlate", dman.dialogueBox, false);
        dman.name = Text("Name", dman.namePlate);
        dman.nameShadow = Text("NameShadow", dman.namePlate);

        // The inventory, with the item database on its group.
        GameObject group = Ui("InventoryGroup", Canvas);
        // The item database sits on the inventory's parent group, not on the Inventory object
        // itself.
        Add<ItemDatabase>(group);
        GameObject invObject = Ui("Inventory", group);
        var inv = Add<Inventory>(invObject);
        inv.inventoryPanel = Ui("InventoryPanel", invObject, false);
        inv.slotPanel = Ui("SlotPanel", inv.inventoryPanel);
        inv.inventorySlot = slot;
        inv.inventoryItem = itemIcon;
        inv.toolTip = toolTip;
        inv.inventoryPrompt = prompt;
        // The inventory has eight slots, built from the slot prefab.
        inv.slotAmount = 8;
        Button("InventoryButton", hud, inv, "InventoryToggle");

        // The player is built after the HUD and the inventory because MakePlayer adds its attack
        // and d-pad buttons to the HUD.
        Player = MakePlayer(hud, gameOver, floating);
        ui.playerHealth = Player.GetComponent<playerHealthController>();
        ui.dashButton = Button("DashButton", hud, Player.GetComponent<playerController>(), "DoggoDash");

        // The options, wired to music mute, zoom and vibrate.
        ui.optionsPanel = Ui("OptionsPanel", hud);
        ui.musicOn = Toggle("MusicToggle", ui.optionsPanel, vm, "MuteGlobalVolume");
        ui.zoomOn = Toggle("ZoomToggle", ui.optionsPanel, ui, "ZoomLevelChange");
        // The vibrate toggle has no listener, so changing it calls nothing.
        ui.vibrateOn = Toggle("VibrateToggle", ui.optionsPanel, null, null);

        // The camera: the brain follows the virtual camera, which follows the player.
        GameObject cam = Obj("Main Camera", new Vector3(0, 0, -10), null, "MainCamera");
        // The camera's orthographic size of 12 matches the virtual camera's lens.
        Add<Camera>(cam).orthographicSize = 12;
        var follow = Add<cameraFollow>(cam);
        follow.target = Player.transform;
        follow.levelWidth = 40;
        follow.levelHeight = 30;
        follow.levelStartPos = Vector3.zero;
        Add<CinemachineBrain>(cam);
        var aspect = Add<ControllingCameraAspectScript>(cam);
        aspect.aspectWidth = 16;
        aspect.aspectHeight = 9;
        var vcam = Add<CinemachineVirtualCamera>(Obj("CM vcam1", Vector3.zero, null, "vCam"));
        vcam.m_Lens.OrthographicSize = 12;
        vcam.Follow = Player.transform;

        GameObject fader = Ui("ScreenFader", Canvas);
        // The fader starts fully transparent, so the scene is visible until a fade is triggered.
        fader.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        var fades = new AnimatorController("clear");
        // fadeOut is entered when its bool is set, lasts one second and names black as its
        // follow-on state. fadeIn is entered from its own bool.
        fades.State("fadeOut", 1f, false, "black").When("fadeOut", true);
        fades.State("black");
        fades.State("fadeIn", 1f, false).When("fadeIn", true);
        Add<Animator>(fader).runtimeAnimatorController = fades;
        Add<screenFader>(fader);

        GameObject intro = Ui("IntroText", Canvas);
        var introText = intro.AddComponent<TextMeshProUGUI>();
        Audio(intro, "typewriter", 0.02f);
        var auto = Add<AutoText>(intro);
        auto.textBox = introText;
        auto.typewriterSound = intro.GetComponent<AudioSource>();
        auto.typewriterText = new[] { "Misha wakes up on the first floor.", "Find the way down!" };

        Extras();
        Choice(ge);

        // The level manager is built last, once the canvas and the inventory group exist. The
        // index of each entry in levels matches its levelID, and Status prints currentStage + 1 as
        // the floor number.
        GameObject lm = Obj("LevelManager", Vector3.zero);
        var level = Add<levelManager>(lm);
        level.clickToMove = clickToMove;
        level.canvas = Canvas;
        level.inventoryGroup = group;
        level.levels = new[] { StageZero(questUI, shop), StageOne() };
    }

    // The dialogue choice is a scene object: it holds the canvas, and its buttons resume the game.
    static void Choice(gameEventManager ge)
    {
        // The signpost stands at (12, 8) with a one-unit trigger. Its bridge, two units north,
        // starts hidden.
        GameObject sign = Obj("Signpost", new Vector3(12, 8, 0));
        Sprite(sign, "signpost");
        Box(sign, 1, 1, true);
        var choice = Add<dialogueChoice>(sign);
        choice.canvas = Canvas;
        choice.questionString = "Lower the bridge?";
        choice.prompt = Ui("ChoicePrompt", sign, false);
        choice.textDisplay = Text("ChoiceQuestion", choice.prompt);
        choice.yesButton = Button("ChoiceYes", choice.prompt, choice, "YesChoice");
        choice.noButton = Button("ChoiceNo", choice.prompt, choice, "NoChoice");
        // Each choice button first calls its own handler, then hides the prompt, then calls
        // PauseEverything, in the order the listeners were added.
        foreach (GameObject b in new[] { choice.yesButton, choice.noButton })
        {
            b.GetComponent<Button>().onClick.AddPersistentListener(choice.prompt, "SetActive", false);
            b.GetComponent<Button>().onClick.AddPersistentListener(ge, "PauseEverything");
        }
        choice.activatedObject = Obj("Bridge", new Vector3(12, 10, 0));
        Sprite(choice.activatedObject, "bridge");
        choice.activatedObject.SetActive(false);
    }

    static Toggle Toggle(string name, GameObject parent, Object target, string method)
    {
        var t = Ui(name, parent).AddComponent<Toggle>();
        // With a null target the toggle gets no listener.
        if (target != null) t.onValueChanged.AddPersistentListener(target, method);
        return t;
    }

    static GameObject MakePlayer(GameObject hud, GameObject gameOver, GameObject floating)
    {
        GameObject p = Obj("Player", Vector3.zero, null, "Player");
        Sprite(p, "misha");
        Audio(p, "footstep", 0.25f);
        Add<Rigidbody2D>(p);
        Box(p, 0.8f, 0.8f, false);
        var moves = new AnimatorController("idle");
        // The attack state lasts 0.3 s, fires AttackAnimationComplete at 0.3 s and enables the
        // hit-box colliders of attack0 to attack2 while it plays.
        moves.State("attack", 0.3f, false).When("isAttacking", true).Event(0.3f, "AttackAnimationComplete")
            .EnableCollider("attack0").EnableCollider("attack1").EnableCollider("attack2");
        moves.State("walk").When("isWalking", true);
        moves.State("sleep").When("idleAnimation", true);
        moves.State("search").When("isSearching", true);
        // Idle is returned to only from transitions that clear isWalking, isAttacking and
        // idleAnimation.
        moves.Find("idle").When("isWalking", false).When("isAttacking", false).When("idleAnimation", false);
        // playerDead lasts two seconds and has no condition of its own.
        moves.State("playerDead", 2f);
        Add<Animator>(p).runtimeAnimatorController = moves;

        var pc = Add<playerController>(p);
        pc.speed = 3;
        pc.flames = Vfx("Flames", 0.6f);
        GameObject trail = Vfx("FingerTrail", 0.3f);
        pc.fingerTrail = trail;

        var health = Add<playerHealthController>(p);
        health.playerMaxHealth = 62;
        health.flashLength = 0.5f;
        health.damageEffect = Vfx("DamageEffect");
        health.gameOver = gameOver;
        health.damageNumbers = floating;
        health.healVfx = Vfx("HealVfx");
        health.ghostDog = Vfx("GhostDog", 3f);

        var stats = Add<playerStats>(p);
        // toLevelUp has 30 entries, all zero when built here.
        stats.toLevelUp = new int[30];
        stats.baseXP = 20;
        stats.damageNumbers = floating;
        stats.levelUpVfx = Vfx("LevelUpVfx");
        stats.playerTransform = p.transform;

        // The attack objects: hit boxes that the attack animation switches on.
        var attacks = Add<playerAttackTypes>(p);
        string[] attackNames = { "Bite", "Bark", "Howl" };
        attacks.playerAttacks = new GameObject[3];
        attacks.attackSprite = new Image[3];
        // Damage is 4 + 3i: Bite does 4, Bark 7 and Howl 10. Only attack0 starts active, each
        // collider starts disabled, and the buttons for Bark and Howl start greyed (111, 111,
        // 111). Each button passes its own index to PlayerAttackSelector.
        for (int i = 0; i < 3; i++)
        {
            GameObject hit = Obj("attack" + i, p.transform.position, p, "playerAttackHitBox");
            Box(hit, 2.5f, 2.5f, true).enabled = false;
            Add<playerDamageController>(hit).damageAmount = 4 + 3 * i;
            hit.SetActive(i == 0);
            attacks.playerAttacks[i] = hit;
            GameObject button = Button(attackNames[i] + "Button", hud, attacks, "PlayerAttackSelector", i);
            attacks.attackSprite[i] = button.GetComponent<Image>();
            if (i > 0) attacks.attackSprite[i].color = new Color32(111, 111, 111, 255);
        }

        // The d-pad of the click-to-move scheme.
        pc.dpad = Ui("Dpad", hud);
        // Each row is an (x, y) input matching the name at the same index in dirNames, e.g.
        // DpadLeft gives (-1, 0).
        float[,] dirs = { { 0, 1 }, { 0, -1 }, { -1, 0 }, { 1, 0 } };
        string[] dirNames = { "DpadUp", "DpadDown", "DpadLeft", "DpadRight" };
        for (int i = 0; i < 4; i++)
        {
            // The d-pad buttons get no click listener. Their direction lives on dpadDirection
            // instead.
            var d = Add<dpadDirection>(Button(dirNames[i], pc.dpad, null, null));
            d.input_x = dirs[i, 0];
            d.input_y = dirs[i, 1];
        }
        Button("AttackButton", pc.dpad, pc, "AttackButton");
        return p;
    }

    static GameObject Heart()
    {
        GameObject heart = Host.Prefab("Heart");
        heart.tag = "healthPickUp";
        Sprite(heart, "heart");
        Box(heart, 0.6f, 0.6f, true);
        return heart;
    }

    static void Prefabs(out GameObject prompt, out GameObject enemyBar, out GameObject bossBar, out GameObject gameOver,
        out GameObject floating, out GameObject coin, out GameObject shop, out GameObject questUI,
        out GameObject itemIcon, out GameObject toolTip, out GameObject slot)
    {
        // The yes/no prompt: its script sits one level down, as Prompt destroys its parent.
        prompt = Host.Prefab("PromptRoot");
        // Both answer buttons call methods on the Prompt child: yes calls UseItem and no calls
        // Deactivate.
        GameObject pr = Ui("Prompt", prompt);
        var p = Add<Prompt>(pr);
        p.textString = Text("PromptText", pr);
        p.yesField = Text("YesText", Button("YesButton", pr, p, "UseItem"));
        p.noField = Text("NoText", Button("NoButton", pr, p, "Deactivate"));

        // The enemy bar carries an "Elite" label. The boss bar nests its slider and name inside a
        // Frame.
        enemyBar = Host.Prefab("EnemyHPBar");
        Bar("EnemySlider", enemyBar);
        Text("EliteText", enemyBar, "Elite");
        bossBar = Host.Prefab("BossHPBar");
        GameObject frame = Ui("Frame", bossBar);
        Bar("BossSlider", frame);
        Text("BossName", frame);

        // The game-over screen: adDisplay sits two levels down, as DestroyThis removes that root.
        gameOver = Host.Prefab("GameOver");
        GameObject panel = Ui("Panel", gameOver);
        GameObject ad = Ui("AdPrompt", panel);
        var display = Add<adDisplay>(ad);
        display.reviveVFX = Vfx("ReviveVFX");
        display.question = Text("Question", ad);
        display.yesButton = Button("AdYesButton", ad, display, "ShowRewardedAd");
        Text("AdYesText", display.yesButton, "Yes");
        display.noButton = Button("AdNoButton", ad, display, "ReturnToTitle");
        Text("AdNoText", display.noButton, "No");

        // The floating number prefab shows its text with TextMeshPro and destroys itself after one
        // second.
        floating = Host.Prefab("FloatingNumber");
        var numbers = Add<floatingNumbers>(floating);
        numbers.displayNumber = floating.AddComponent<TextMeshProUGUI>();
        Add<destroyOverTime>(floating).timeToDestroy = 1f;

        coin = Host.Prefab("Coin");
        coin.tag = "coin";
        Sprite(coin, "coin");
        Box(coin, 0.5f, 0.5f, true);

        shop = Host.Prefab("ShopPopUp");
        var su = Add<shopUI>(shop);
        // The shop offers item IDs 6, 1 and 0, in that order.
        su.itemsForSale = new[] { 6, 1, 0 };
        su.itemHolder = Ui("ShopItems", shop);
        su.statusText = Text("ShopStatus", shop, "What will it be?");
        Button("CloseShopButton", shop, su, "CloseShop");

        questUI = Host.Prefab("QuestUI");
        Text("QuestText", questUI);

        itemIcon = Host.Prefab("ItemIcon");
        itemIcon.AddComponent<Image>();
        itemIcon.AddComponent<CanvasGroup>();
        Add<ItemData>(itemIcon);
        Text("Amount", itemIcon);

        toolTip = Host.Prefab("TooltipRoot");
        GameObject tip = Ui("ToolTip", toolTip);
        Add<ToolTip>(tip).toolText = tip.AddComponent<TextMeshProUGUI>();

        slot = Host.Prefab("Slot");
        slot.AddComponent<Image>();
        Add<Slot>(slot);
    }

    static void Extras()
    {
        // The wheel, the text spawner and the inverted mask stand in the scene too.
        GameObject wheel = Obj("Wheel", new Vector3(-30, 20, 0));
        wheel.AddComponent<Rigidbody>();
        var wc = Add<ExampleWheelController>(wheel);
        wc.acceleration = 20;
        GameObject motion = Obj("WheelMotion", wheel.transform.position, wheel);
        // The wheel's motion renderer uses a material named MotionVectors, which Inspect prints by
        // name with its values.
        motion.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Add("Hidden/MotionVectors")) { name = "MotionVectors" };
        wc.motionVectorRenderer = motion.GetComponent<Renderer>();

        var bench = Add<Benchmark03>(Obj("TextSpawner", new Vector3(-30, 24, 0)));
        bench.NumberOfNPC = 3;
        // The text spawner gets three NPCs and a font whose material is built from the GUI text
        // shader.
        bench.TheFont = new Font { name = "Arial" };
        bench.TheFont.material = new Material(Shader.Add("GUI/Text Shader")) { name = "Arial Material" };

        Ui("MaskedImage", Canvas).AddComponent<invertedMask>();
    }

    // ---- stage 0 --------------------------------------------------------------------------

    static GameObject Pickup(string name, GameObject parent, float x, float y, int id, bool quest = false)
    {
        GameObject p = Obj(name, new Vector3(x, y, 0), parent);
        Sprite(p, name);
        Box(p, 0.8f, 0.8f, true);
        var pick = Add<itemPickup>(p);
        pick.id = id;
        pick.vfx = Vfx("FoundVFX");
        pick.isQuestItem = quest;
        return p;
    }

    static GameObject Tagged(string name, string tag, GameObject parent, float x, float y)
    {
        GameObject go = Obj(name, new Vector3(x, y, 0), parent, tag);
        Sprite(go, name);
        Box(go, 0.8f, 0.8f, true);
        return go;
    }

    /// <summary>
    /// Each speaker has a one-unit trigger and difficulty 1. names may be empty, as for the notes
    /// that have no speaker.
    /// </summary>
    static dialogueCall Speaker(string name, GameObject parent, float x, float y, string[] lines, string[] names)
    {
        GameObject s = Obj(name, new Vector3(x, y, 0), parent);
        Sprite(s, name);
        Box(s, 1f, 1f, true);
        var call = Add<dialogueCall>(s);
        call.difficulty = 1;
        call.dialogue = lines;
        call.names = names;
        return call;
    }

    static GameObject Enemy(string name, float x, float y, GameObject parent = null)
    {
        // Without a parent the enemy is a standalone prefab. With a parent it is built as a child
        // and then placed at (x, y) in world space.
        GameObject e = parent == null ? Host.Prefab(name) : Obj(name, Vector3.zero, parent);
        e.transform.position = new Vector3(x, y, 0);
        e.tag = "enemy";
        Sprite(e, name);
        Audio(e, "enemyHit");
        Add<Rigidbody2D>(e);
        Box(e, 0.8f, 0.8f, false);
        // Walking and attacking are entered from their bools, and idle is returned to from
        // transitions that clear both.
        var walk = new AnimatorController("idle");
        walk.State("walk").When("isWalking", true);
        walk.State("attack").When("isAttacking", true);
        walk.Find("idle").When("isWalking", false).When("isAttacking", false);
        Add<Animator>(e).runtimeAnimatorController = walk;
        return e;
    }

    static Levels StageZero(GameObject questUI, GameObject shop)
    {
        GameObject tiles = Host.Prefab("Stage0Tiles");
        // Stage 0 spans x -30 to 24 and y -16 to 14 inside its border.
        Border(tiles, -30, 24, -16, 14);

        GameObject o = Host.Prefab("Stage0Objects");
        // Row y = 0, east of the start.
        Tagged("Coin", "coin", o, 2, 0);
        Tagged("Coin", "coin", o, 3, 0);
        Tagged("Bone Snack", "healthPickUp", o, 5, 0);
        Tagged("Checkpoint", "checkpoint", o, 7, 0);
        Pickup("Pebble", o, 9, 0, 3);
        // The toy, item ID 4, is a quest item, and the quest's "Lost Toy" goal asks for item ID 4.
        Pickup("Toy", o, 11, 0, 4, true);
        Pickup("Collar", o, 13, 0, 0);
        Tagged("Exit", "exit", o, 16, 0);

        // Row y = 4.
        GameObject backpack = Obj("Backpack", new Vector3(0, 4, 0), o);
        Box(backpack, 0.8f, 0.8f, true);
        var bp = Add<backpackFound>(backpack);
        bp.backpackImage = Obj("BackpackImage", backpack.transform.position, backpack);
        Sprite(bp.backpackImage, "backpack");
        // The backpack's dialogue comes from a nameless speaker at the same spot. The arrow over
        // it starts hidden.
        bp.dialogTriggered = Speaker("BackpackNote", o, 0, 4, new[] { "A backpack! Misha can carry things now." }, new string[0]).gameObject;
        bp.inventoryCallToAction = Obj("InventoryCallToAction", new Vector3(0, 5, 0), o);
        bp.inventoryCallToAction.SetActive(false);
        Sprite(bp.inventoryCallToAction, "arrow");

        var elder = Speaker("Elder", o, 3, 4, new[] { "Welcome, little one.", "The shop opens for those who listen." }, new[] { "Elder", "Elder" });
        elder.isEventTrigger = true;
        // The elder and the shopkeeper share trigger ID 7.
        elder.triggerID = 7;

        GameObject bark = Obj("Bark", new Vector3(6, 4, 0), o);
        Sprite(bark, "barkScroll");
        Box(bark, 0.8f, 0.8f, true);
        var bpu = Add<barkPowerUpItem>(bark);
        bpu.attackNumber = 1;
        bpu.triggerID = 3;

        GameObject lamp = Obj("Lamp", new Vector3(9, 6, 0), o);
        Sprite(lamp, "lamp");
        lamp.SetActive(false);
        // A step switch: stepSwitch is true and oneTimeSwitch is false, so it can toggle the lamp
        // more than once.
        Switch("StepSwitch", o, 9, 4, lamp, true);

        // The locked door is a solid one-unit wall. The mat below it names item ID 2, the same ID
        // the KeyChest gives.
        GameObject door = Wall("LockedDoor", o, 12, 6, 1, 1);
        GameObject step = Obj("DoorMat", new Vector3(12, 4, 0), o);
        Box(step, 0.8f, 0.8f, true);
        var ts = Add<triggerStep>(step);
        ts.triggeredObject = new[] { door };
        ts.addOrDestroy = new[] { false };
        ts.destroyVfx = Vfx("DoorDust");
        ts.itemActivatedTrigger = true;
        ts.itemID = 2;
        ts.eventTriggerID = 12;

        GameObject pit = Obj("Platform", new Vector3(15, 4, 0), o);
        Sprite(pit, "platform");
        Box(pit, 1.5f, 1.5f, true);
        Add<abovePit>(pit);

        // Row y = 8.
        Chest("KeyChest", o, 0, 8, false, 2, 20);
        Chest("CoinChest", o, 3, 8, true, 0, 21);
        GameObject gate = Obj("Gate", new Vector3(6, 10, 0), o);
        Sprite(gate, "gate");
        Box(gate, 1, 1, false);
        var ta = Add<triggerActivated>(gate);
        // The gate is set to be destroyed and names sound 5. Its AttackSwitch is one-time because
        // step is false.
        ta.triggerStatus = true;
        ta.destroyObject = true;
        ta.sfxNumber = 5;
        Switch("AttackSwitch", o, 6, 8, gate, false);

        var keeper = Speaker("Shopkeeper", o, 9, 8, new[] { "Welcome! Take a look." }, new[] { "Shopkeeper" });
        keeper.isShop = true;
        keeper.triggerID = 7;
        keeper.shopPopUp = shop;

        GameObject block = Obj("PushBlock", new Vector3(15, 8, 0), o);
        Sprite(block, "block");
        Add<Rigidbody2D>(block);
        Box(block, 1, 1, false);
        Add<movableBlock>(block);
        // Each sensor sits one unit off the block and reports a number: 1 top, 2 left, 3 right, 4
        // bottom.
        string[] sensorNames = { "SensorTop", "SensorLeft", "SensorRight", "SensorBottom" };
        Vector3[] sensorAt = { Vector3.up, Vector3.left, Vector3.right, Vector3.down };
        for (int i = 0; i < 4; i++)
        {
            GameObject s = Obj(sensorNames[i], block.transform.position + sensorAt[i], block);
            Box(s, 0.5f, 0.5f, true);
            Add<blockDirectionDetection>(s).trigger = i + 1;
        }
        // BlockWall stands one unit east of the block, at (16, 8).
        Wall("BlockWall", o, 16, 8, 1, 1);

        // Row y = -4.
        GameObject boy = Obj("Boy", new Vector3(-2, -4, 0), o);
        Sprite(boy, "boy");
        // Unity keeps an Animator's parameters only when a controller declares them.
        var boyMoves = new AnimatorController("idle");
        boyMoves.State("walk").When("isWalking", true);
        boyMoves.Find("idle").When("isWalking", false);
        Add<Animator>(boy).runtimeAnimatorController = boyMoves;
        Add<boyController>(boy);
        // The boy follows the player on both axes at speed 2.5, half a second behind.
        var boyFollow = Add<delayedFollowPlayer>(boy);
        boyFollow.speed = 2.5f;
        boyFollow.moveDelay = 0.5f;
        boyFollow.followCheck = true;
        boyFollow.xyFollow = true;

        GameObject pan = Obj("CameraPan", new Vector3(3, -4, 0), o);
        Box(pan, 1, 1, true);
        // Touching the pan trigger targets a point ten units below it, at (3, -14).
        Add<CameraEventPan>(pan).Target = Obj("PanTarget", new Vector3(3, -14, 0), o).transform;

        GameObject ice = Obj("MeltingIce", new Vector3(6, -4, 0), o);
        Sprite(ice, "ice");
        var timed = Add<destroyOverTime>(ice);
        // The ice lasts 30 s and flashes, with trigger ID 3, the same ID as the bark power-up.
        timed.timeToDestroy = 30;
        timed.flash = true;
        timed.triggerID = 3;

        Pickup("Whistle", o, 9, -4, 5);
        var clue = Speaker("Paw Prints", o, 12, -4, new[] { "Paw prints lead toward the far wall." }, new string[0]);
        clue.findClue = true;
        clue.damageNumbers = null;

        // Row y = -10: the traps.
        GameObject spikes = Obj("Spikes", new Vector3(0, -10, 0), o);
        Sprite(spikes, "spikes");
        Audio(spikes, "spikes");
        Box(spikes, 0.8f, 0.8f, true);
        // The spikes idle in spikeIdle, and spikesDown is a 0.3 s state.
        var sa = new AnimatorController("spikeIdle");
        sa.State("spikesUp");
        sa.State("spikesDown", 0.3f, false);
        Add<Animator>(spikes).runtimeAnimatorController = sa;
        Add<trapDamage>(spikes);

        Shooter(o, 6, -10);

        // The two walls at x 10 and 16 fence in the bouncer at x 13, which starts moving toward +x
        // with damage 5.
        Wall(null, o, 10, -10, 1, 1);
        Wall(null, o, 16, -10, 1, 1);
        GameObject bouncer = Obj("Bouncer", new Vector3(13, -10, 0), o);
        Sprite(bouncer, "bouncer");
        Add<Rigidbody2D>(bouncer);
        Box(bouncer, 0.8f, 0.8f, false);
        var bo = Add<bounceObject>(bouncer);
        bo.xDir = 1;
        bo.damage = 5;

        // West: the room that must be cleared, and the quest.
        GameObject room = Obj("EnemyRoom", new Vector3(-20, 0, 0), o);
        Box(room, 10, 10, true);
        var clear = Add<triggerEnemyDeath>(room);
        GameObject roomDoor = Wall("RoomDoor", o, -20, -6, 1, 1);
        GameObject reward = Tagged("RoomReward", "healthPickUp", o, -20, 0);
        reward.SetActive(false);
        clear.triggers.Add(new TriggeredObject { activated = true, triggeredObject = roomDoor });
        clear.triggers.Add(new TriggeredObject { activated = false, triggeredObject = reward });

        var quest = Add<questTracker>(Obj("QuestTracker", Vector3.zero, o));
        quest.questName = "Lost and Found";
        quest.questUI = questUI;
        quest.eventID = 40;
        // The quest wants two Slimes, matching the two slimes in this stage's monster list, plus
        // the lost toy.
        quest.goals = new List<questGoal> { new questGoal { goalName = "Slime", amount = 2 }, new questGoal { goalName = "Lost Toy", itemID = 4, amount = 1 } };

        // Stage 0 sets no boss and uses track 0.
        return new Levels
        {
            tilePrefab = tiles,
            gameObjectsPrefab = o,
            monsters = new[] { Slime(-22, 2), Slime(-18, -2) },
            destructableObjects = new GameObject[0],
            eventTriggers = new bool[0],
            levelID = 0,
            musicTrack = 0
        };
    }

    /// <summary>
    /// Every enemy built here gets a 0.3 s damage flash, together with its own maximum health and
    /// XP reward.
    /// </summary>
    static enemyHealthManager Health(GameObject enemy, int max, int xp)
    {
        var health = Add<enemyHealthManager>(enemy);
        health.enemyMaxHealth = max;
        health.xpToGive = xp;
        health.flashLength = 0.3f;
        return health;
    }

    /// <summary>
    /// A slime ends up with two colliders: the solid 0.8 box from Enemy and a 1.2 trigger added
    /// here. It has 10 health, gives 10 XP, deals 6 damage and moves at 1 to 2 speed within a
    /// detect range of 5.
    /// </summary>
    static GameObject Slime(float x, float y)
    {
        GameObject e = Enemy("Slime", x, y);
        var move = Add<enemyMovement>(e);
        move.moveSpeedBottom = 1;
        move.moveSpeedTop = 2;
        move.timeBetweenMove = 1;
        move.detectRange = 5;
        Health(e, 10, 10);
        var damage = Add<enemyDamageController>(e);
        damage.enemyDamageAmount = 6;
        Box(e, 1.2f, 1.2f, true);
        return e;
    }

    /// <summary>
    /// The sprite pair is ordered off then on. Step switches can be used repeatedly, and every
    /// other switch works once.
    /// </summary>
    static void Switch(string name, GameObject parent, float x, float y, GameObject target, bool step)
    {
        GameObject s = Obj(name, new Vector3(x, y, 0), parent);
        Sprite(s, name);
        Box(s, 0.8f, 0.8f, true);
        var sw = Add<triggerSwitch>(s);
        sw.triggeredObject = target;
        sw.switchStates = new[] { UnityEngine.Sprite.Create("switchOff"), UnityEngine.Sprite.Create("switchOn") };
        sw.switchVFX = Vfx("SwitchVFX");
        sw.stepSwitch = step;
        sw.oneTimeSwitch = !step;
    }

    static void Chest(string name, GameObject parent, float x, float y, bool coins, int item, int trigger)
    {
        GameObject c = Obj(name, new Vector3(x, y, 0), parent);
        Sprite(c, "chest");
        Box(c, 1, 1, true);
        var states = new AnimatorController("chestClosed");
        states.State("chestAnimation");
        Add<Animator>(c).runtimeAnimatorController = states;
        var chest = Add<chestOpening>(c);
        chest.openVFX = Vfx("ChestOpenVFX");
        chest.giveCoins = coins;
        chest.itemID = item;
        chest.triggerID = trigger;
        // Only item chests get a Treasure prefab. Its pickup ID is not set here, and the item
        // comes from chest.itemID.
        if (!coins)
        {
            GameObject treasure = Host.Prefab("Treasure");
            Sprite(treasure, "treasure");
            Box(treasure, 0.8f, 0.8f, true);
            Add<itemPickup>(treasure).vfx = Vfx("FoundVFX");
            chest.chestItem = treasure;
        }
    }

    static void Shooter(GameObject parent, float x, float y)
    {
        GameObject shooter = Obj("ArrowShooter", new Vector3(x, y, 0), parent);
        Sprite(shooter, "shooter");
        Audio(shooter, "twang");
        // The shooter uses direction 3 and two sprites, idle then warning, and fires a new Arrow
        // prefab per shooter.
        var arrows = Add<arrowShooter>(shooter);
        arrows.direction = 3;
        arrows.images = new[] { UnityEngine.Sprite.Create("shooterIdle"), UnityEngine.Sprite.Create("shooterWarning") };
        arrows.projectile = Arrow();
    }

    static GameObject Arrow()
    {
        GameObject a = Host.Prefab("Arrow");
        Sprite(a, "arrow");
        Add<Rigidbody2D>(a);
        Box(a, 0.3f, 0.3f, false);
        var p = Add<projectile>(a);
        p.hitVFX = Vfx("ArrowBreak");
        p.hitSFX = Audio(a, "arrowHit");
        return a;
    }

    // ---- stage 1 --------------------------------------------------------------------------

    static Levels StageOne()
    {
        GameObject tiles = Host.Prefab("Stage1Tiles");
        // Stage 1 spans x -24 to 24 and y -16 to 24 inside its border.
        Border(tiles, -24, 24, -16, 24);

        GameObject o = Host.Prefab("Stage1Objects");
        GameObject scene = Obj("CutScene", Vector3.zero, o);
        var director = Add<PlayableDirector>(scene);
        director.duration = 2;
        var cut = Add<cutSceneManager>(scene);
        Add<timelineManager>(scene);
        var talk = Speaker("Narrator", o, 0, 0, new[] { "The second floor hums with danger." }, new[] { "Narrator" });
        ((BoxCollider2D)talk.GetComponent<Collider2D>()).size = new Vector2(3, 3);
        talk.gameObject.SetActive(false);
        GameObject statue = Obj("Statue", new Vector3(3, 3, 0), o);
        Sprite(statue, "statue");
        var moves = new AnimatorController("statueIdle");
        // sequence1 is entered when the int animSequence is 1, the same number the third cut-scene
        // event plays.
        moves.State("sequence1", 1.5f, false).When("animSequence", 1).Behaviour(new animationCompleteCheck());
        Add<Animator>(statue).runtimeAnimatorController = moves;
        // The cut-scene events run in list order: the narrator's text, then the timeline, then the
        // statue's animation 1.
        cut.events.Add(new CutSceneEvent { text = talk.gameObject });
        cut.events.Add(new CutSceneEvent { timeLine = true });
        cut.events.Add(new CutSceneEvent { animatedObject = statue, animationToPlay = 1 });
        Shooter(o, -20, -14);

        return new Levels
        {
            tilePrefab = tiles,
            gameObjectsPrefab = o,
            monsters = new[] { Frog(), Caster("Mage", -12, 8, false), Caster("Dragon", 12, -8, true), Centipede() },
            boss = Jumper(),
            destructableObjects = new GameObject[0],
            eventTriggers = new bool[0],
            levelID = 1,
            musicTrack = 1
        };
    }

    /// <summary>
    /// The root carries the movement, the sound and a 12 × 12 trigger. The Big Slime child carries
    /// the enemy tag, the 1.6 solid collider handed to bodyCollision, 60 health and 60 XP.
    /// </summary>
    static GameObject Jumper()
    {
        GameObject root = Host.Prefab("JumperBoss");
        root.transform.position = new Vector3(0, 15, 0);
        Add<Rigidbody2D>(root);
        Box(root, 12, 12, true);
        Audio(root, "jump");
        var jump = Add<enemyJump>(root);
        jump.sfxList = new[] { AudioClip.Create("jumpUp", 0.3f), AudioClip.Create("land", 0.3f) };
        jump.jumpTarget = Obj("JumpTarget", root.transform.position, root);
        Sprite(jump.jumpTarget, "target");
        jump.jumpTarget.SetActive(false);
        GameObject body = Obj("Big Slime", root.transform.position, root, "enemy");
        Sprite(body, "bigSlime");
        jump.bodyCollision = Box(body, 1.6f, 1.6f, false);
        var states = new AnimatorController("idle");
        states.State("jumpReady", 1.5f, false).When("jumpReady", true);
        states.State("jumping").When("jumping", true);
        Add<Animator>(body).runtimeAnimatorController = states;
        Add<enemyMovement>(body).isBoss = true;
        var health = Health(body, 60, 60);
        health.isBoss = true;
        health.isJumper = true;
        var damage = Add<enemyDamageController>(body);
        damage.enemyDamageAmount = 10;
        damage.isBoss = true;
        damage.isInanimate = true;
        return root;
    }

    static GameObject Frog()
    {
        // The frog's health and boss logic sit on the root, while its sprite and animator sit on
        // the FrogSprite child.
        GameObject frog = Host.Prefab("Frog King");
        frog.transform.position = new Vector3(15, 15, 0);
        frog.tag = "enemy";
        Add<Rigidbody2D>(frog);
        Box(frog, 1.6f, 1.6f, false);
        Audio(frog, "croak");
        var health = Health(frog, 40, 40);
        health.isBoss = true;
        var boss = Add<enemyBossFrog>(frog);
        boss.damage = 8;
        boss.timer = 2.2f;
        boss.deathVfx = Vfx("FrogBurst");
        GameObject look = Obj("FrogSprite", frog.transform.position, frog);
        Sprite(look, "frog");
        var states = new AnimatorController("frogIdle");
        states.State("frogAttack", 1f, false);
        Add<Animator>(look).runtimeAnimatorController = states;
        return frog;
    }

    /// <summary>
    /// The root only follows the player. The enemy child holds the health, flagged as a sub-object,
    /// and the attacks. The Laser child, two units below, is a 1 × 3 trigger that starts inactive
    /// and is shown by the laser state. Each orb deals 5 damage, is destroyed on hit and expires
    /// after 3 s.
    /// </summary>
    static GameObject Caster(string name, float x, float y, bool dragon)
    {
        GameObject root = Host.Prefab(name + "Root");
        root.transform.position = new Vector3(x, y, 0);
        var follow = Add<delayedFollowPlayer>(root);
        follow.speed = 1.5f;
        follow.moveDelay = 1f;
        GameObject caster = Enemy(name, x, y, root);
        var states = new AnimatorController("idle");
        states.State("laser", 1f, false).When("attackLaser", true).ShowChild("Laser");
        states.State("prep").When("attackPrep", true);
        states.State("attack").When("attacking", true);
        states.Find("idle").When("attackPrep", false).When("attacking", false);
        caster.GetComponent<Animator>().runtimeAnimatorController = states;
        var health = Health(caster, 20, 20);
        health.isSubObject = true;
        var mage = Add<enemyMage>(caster);
        mage.dragon = dragon;
        mage.attackBaseTime = 1;
        mage.idleBaseTime = 5;
        GameObject laser = Obj("Laser", caster.transform.position + Vector3.down * 2, caster);
        Box(laser, 1, 3, true);
        var beam = Add<enemyDamageController>(laser);
        beam.enemyDamageAmount = 7;
        beam.isInanimate = true;
        laser.SetActive(false);
        GameObject ring = Obj("Orbs", caster.transform.position, caster);
        var swirl = Add<swirlAttack>(ring);
        GameObject orb = Host.Prefab("Orb");
        Sprite(orb, "orb");
        Box(orb, 0.4f, 0.4f, true);
        var hurt = Add<enemyDamageController>(orb);
        hurt.enemyDamageAmount = 5;
        hurt.destroyOnHit = true;
        hurt.isInanimate = true;
        Add<destroyOverTime>(orb).timeToDestroy = 3;
        swirl.orb = orb;
        return root;
    }

    static GameObject Centipede()
    {
        // The head has one state per facing, 30 health and 25 XP, and grows three body pieces from
        // a prefab with a 0.2 solid collider, 10 health and 5 XP.
        GameObject root = Host.Prefab("CentipedeRoot");
        root.transform.position = new Vector3(18, 2, 0);
        GameObject head = Enemy("Centipede", 18, 2, root);
        var states = new AnimatorController("centipedeIdle");
        foreach (string d in new[] { "Right", "Left", "Up", "Down" }) states.State("centipedeAnimation" + d);
        head.GetComponent<Animator>().runtimeAnimatorController = states;
        Health(head, 30, 25);
        Add<enemyDamageController>(head).enemyDamageAmount = 6;
        var snake = Add<snakeMonster>(head);
        snake.bodyCount = 3;
        snake.tail = UnityEngine.Sprite.Create("centipedeTail");
        GameObject piece = Host.Prefab("CentipedeBody");
        piece.tag = "enemy";
        Sprite(piece, "centipedeBody");
        Box(piece, 0.2f, 0.2f, false);
        Health(piece, 10, 5);
        snake.bodyPiece = piece;
        return root;
    }
}
