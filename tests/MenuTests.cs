/*
 * Drives the menu, dialogue, inventory, shop and quest UI through the Play base class. Each test
 * calls Start, places the player with Put, sends input strings to Do and lets time pass with Wait.
 * It then checks singletons such as dialogueManager.dman, Inventory.inv and statTracker.st. The
 * small static helpers look up scene objects by name, so renaming one breaks every test that reads
 * it. The multi-step helpers (Backpack, WalkEast, Shop, KillSlimes) chain those calls in a fixed
 * order and expect the game to be left unpaused with no dialogue open.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Reads the first TextMeshProUGUI under the named object; unlike On, it assumes the object
    /// exists.
    /// </summary>
    static string Text(string n) => Find(n).GetComponentInChildren<TextMeshProUGUI>().text;
    /// <summary>
    /// A missing object counts as off, and activeInHierarchy also reports false while any parent is
    /// inactive.
    /// </summary>
    static bool On(string n) { var g = Find(n); return g != null && g.activeInHierarchy; }
    /// <summary>
    /// The name is passed as the failure message, so a click that hits nothing fails here rather
    /// than at a later check.
    /// </summary>
    static void Ui(string n) => Assert.True(Host.Click(n), n);
    static bool Talking => dialogueManager.dman.dialogueBox.activeSelf;
    static bool Paused => gameEventManager.geMan.pauseToggle;
    /// <summary>
    /// Returns "" while the status line is hidden, so one property can check both a message and its
    /// disappearance.
    /// </summary>
    static string Status => UIManager.uiMan.statusText.activeSelf ? UIManager.uiMan.statusValue.text : "";
    /// <summary>
    /// The true argument includes inactive children; an empty slot yields "" instead of null.
    /// </summary>
    static string SlotItem(int i) => Find("Slot " + i).GetComponentsInChildren<ItemData>(true).FirstOrDefault()?.name ?? "";

    /// <summary>
    /// Clicks through at most 15 pages, 0.5 s apart, and stops as soon as the box closes; a longer
    /// dialogue would stay open.
    /// </summary>
    void CloseDialogue() { for (int i = 0; i < 15 && Talking; i++) { Do("click"); Wait(0.5f); } }
    /// <summary>
    /// The walk is a parameter because a d-pad start needs a key walk instead of a touch to reach
    /// the backpack.
    /// </summary>
    void Backpack(string walk = "touch 640 600 0.6") { Put(0, 3); Do(walk); Wait(0.6f); CloseDialogue(); Wait(1); }
    void WalkEast(float x, float y, float s) { Put(x, y); Do("touch 1000 360 " + s); }
    static void Bag() { Ui("InventoryButton"); Wait(0.1f); }
    static void Yes(string item) { Ui(item); Ui("YesButton"); Wait(0.1f); }
    /// <summary>
    /// Same lookup as Text but on "Slot i"; a lone item of a stack shows an empty count.
    /// </summary>
    static string Amount(int i) => Find("Slot " + i).GetComponentInChildren<TextMeshProUGUI>().text;
    static int Armor => playerStats.pStats.armor;
    static playerHealthController Hp => playerHealthController.hp;

    void KillSlimes(int n)
    {
        // ToList fixes the chosen enemies before the loop, so enemies dying inside it cannot
        // change the query; only enemies that have not yet given XP are picked.
        foreach (var e in Object.FindObjectsOfType<enemyHealthManager>().Where(e => !e.addedXP).Take(n).ToList())
            for (int i = 0; i < 30 && !e.addedXP; i++) { var p = e.transform.position; Put(p.x + 1, p.y); Do("tap 300 360"); Wait(0.5f); }
        // Settle time so XP and quest counters have updated before the caller asserts.
        Wait(1.5f);
    }

    // Elder sets the shop event, coin chest, checkpoint save, restart, then the shopkeeper's shop.
    void Shop(bool backpack = false)
    {
        // The d-pad scheme is needed for the key W and key Z commands below to act.
        Start(dpad: true);
        Assert.False(On("Shopkeeper"));
        Put(3, 3); Do("key W 0.6"); CloseDialogue();
        Put(3, 7); Do("key W 0.1"); Do("key Z 0.1"); Wait(1);
        // Sweeps a 5 by 5 grid of half-unit steps from (2,7) to (4,9), 25 positions 0.04 s apart,
        // so anything in that area is touched whatever its exact spot.
        for (float y = 7; y <= 9; y += .5f) for (float x = 2; x <= 4; x += .5f) { Put(x, y); Wait(0.04f); }
        Put(6, 0); Do("key D 0.6");
        // Restarting after the checkpoint means the shopkeeper only shows if the earlier progress
        // was saved.
        Start(dpad: true);
        if (backpack) Backpack("key W 0.6");
        Put(9, 7); Do("key W 0.1"); Do("key Z 0.1"); Wait(0.3f); CloseDialogue(); Wait(0.1f);
    }

    [Fact]
    public void WalkingIntoSpeakerTypesPagesWithNamePlateWhilePaused()
    {
        Start();
        Put(3, 3);
        Do("touch 640 600 0.6");
        // Touching the speaker opens dialogue and pauses the game at once.
        Assert.True(Talking);
        Assert.True(Paused);
        Assert.Equal("Elder", dialogueManager.dman.name.text);
        Assert.True(dialogueManager.dman.namePlate.activeSelf);
        string typed = dialogueManager.dman.dText.text;
        // The first page is still typing, so its text is shorter than the full line; the next
        // click completes it instantly.
        Assert.True(typed.Length < "Welcome, little one.".Length, typed);
        Wait(0.3f);
        Do("click");
        Assert.Equal("Welcome, little one.", dialogueManager.dman.dText.text);
        Wait(0.5f);
        Do("click");
        // Waits for the second page to finish typing before reading it.
        Wait(1.5f);
        Assert.Equal("The shop opens for those who listen.", dialogueManager.dman.dText.text);
        Do("click"); Wait(0.5f);
        Do("click"); Wait(0.5f);
        // The last page still shows after two more clicks; the third closes the box and unpauses.
        Assert.True(Talking);
        Do("click"); Wait(0.1f);
        Assert.False(Talking);
        Assert.False(Paused);
    }

    [Fact]
    public void NearClueSlowsAndSearchesThenClickShowsTextAndGivesFiveXP()
    {
        Start(dpad: true);
        Put(12, -1);
        Wait(0.1f);
        // Near a clue the player slows to 1.8 and plays the searching animation; after the clue is
        // read, speed is back to 3.
        Assert.Equal(1.8f, playerController.pCon.speed);
        Assert.True(playerController.pCon.anim.GetBool("isSearching"));
        Assert.Equal("Something catches your attention.", Status);
        Do("key S 1");
        Do("key S 1");
        // After two one-second walks south, the status switches from the distant message to the
        // near one.
        Assert.Equal("A clue is near.", Status);
        Assert.False(Talking);
        Do("click");
        Wait(1.5f);
        Assert.True(Talking);
        Assert.Equal("Paw prints lead toward the far wall.", dialogueManager.dman.dText.text);
        Assert.Equal(5, playerStats.pStats.currentXPAmount);
        Assert.Contains(Object.FindObjectsOfType<floatingNumbers>(), f => f.displayNumber.text == "XP +5");
        Assert.Equal(3f, playerController.pCon.speed);
    }

    [Fact]
    public void ClueVibratesOnlyWithVibrateToggleOn()
    {
        // Console output is captured to see the vibration line, and it is restored before the
        // asserts so a failure cannot leave Console redirected.
        var was = System.Console.Out;
        // Runs off then on, each pass with its own Start and its own log.
        foreach (bool on in new[] { false, true })
        {
            var log = new System.IO.StringWriter();
            System.Console.SetOut(log);
            Start(dpad: true);
            if (on) Ui("VibrateToggle");
            Put(12, -4);
            Wait(0.1f);
            Do("click");
            System.Console.SetOut(was);
            Assert.True(Talking);
            Assert.Equal(on, log.ToString().Contains("(the phone vibrates)"));
        }
    }

    [Fact]
    public void ChoiceShowsQuestionUnderCanvasAndYesSwitchesBridgeOn()
    {
        Start();
        // The signpost hangs directly under the canvas.
        Assert.Same(Scene.Canvas.transform, Find("Signpost").transform.parent);
        Assert.False(On("ChoicePrompt"));
        Put(12, 7);
        Do("tap 640 600");
        Wait(0.3f);
        Assert.Equal("Lower the bridge?", Text("ChoiceQuestion"));
        Assert.True(Paused);
        // The bridge stays inactive until Yes; choosing it also hides the prompt and unpauses.
        Assert.False(On("Bridge"));
        Ui("ChoiceYes");
        Assert.True(On("Bridge"));
        Assert.False(On("ChoicePrompt"));
        Assert.False(Paused);
    }

    [Fact]
    public void BackpackShowsInventoryButtonThenDialogueThenCallToAction()
    {
        Start();
        Assert.False(On("InventoryButton"));
        // One long touch reaches the backpack. The button appears along with the dialogue, while
        // the call to action waits until the dialogue closes.
        Do("touch 640 600 2.5");
        Assert.True(On("InventoryButton"));
        Assert.True(Talking);
        Assert.Contains("A backpack!", dialogueManager.dman.dText.text);
        Assert.False(On("InventoryCallToAction"));
        CloseDialogue();
        Wait(0.5f);
        Assert.True(On("InventoryCallToAction"));
        Assert.Null(Find("Backpack"));
    }

    [Fact]
    public void ClickingItemAsksEquipAndNoCloses()
    {
        Start();
        Backpack();
        WalkEast(12, 0, 1);
        Assert.Equal("Misha found Leather Collar!", Status);
        Ui("InventoryButton");
        Ui("Leather Collar");
        Assert.Contains("Equip <color=white>Leather Collar</color>?", Text("Prompt"));
        Assert.Equal("Equip", Text("YesButton"));
        Assert.Equal("Back", Text("NoButton"));
        Ui("NoButton");
        Wait(0.1f);
        // Back destroys the prompt object and equips nothing.
        Assert.Null(Find("Prompt"));
        Assert.Equal(0, Armor);
    }

    [Fact]
    public void InventoryFillsFirstFreeSlotShowsTooltipAndWarpWhistleTeleports()
    {
        Start();
        Backpack();
        WalkEast(8, -4, 0.6f);
        WalkEast(8, 0, 0.6f);
        Ui("InventoryButton");
        Assert.True(Paused);
        // Pickups fill slots from 0 in pickup order, leaving slot 2 empty.
        Assert.Equal("Warp Whistle", SlotItem(0));
        Assert.Equal("Shiny Pebble", SlotItem(1));
        Assert.Equal("", SlotItem(2));
        Ui("Shiny Pebble");
        // Dismisses the prompt opened by the click so the hover tooltip can be read.
        Ui("NoButton");
        Host.Hover("Shiny Pebble");
        Wait(0.1f);
        string tip = ToolTip.tool.toolText.text;
        Assert.Contains("Shiny Pebble", tip);
        Assert.Contains("A smooth pebble that catches the light.", tip);
        Assert.Contains("Value: 2", tip);
        Ui("Warp Whistle");
        // A key item gets an Ok prompt instead of Equip. Confirming closes the inventory, and
        // after 3 s the player is at the origin and unpaused.
        Assert.Contains("<color=yellow>Warp Whistle</color> is a key item.", Text("Prompt"));
        Assert.Equal("Ok", Text("YesButton"));
        Ui("YesButton");
        Assert.False(On("InventoryPanel"));
        Wait(3);
        Assert.Equal(Vector3.zero, PlayerAt);
        Assert.False(Paused);
    }

    [Fact]
    public void AttackedChestGivesItemOrCoinsOnce()
    {
        Start();
        Put(0, 7);
        Do("tap 640 600");
        Wait(0.5f);
        Assert.Equal("Misha found Rusty Key!", Status);
        Assert.Equal("Rusty Key", SlotItem(0));
        Put(3, 7);
        Do("tap 640 600");
        Wait(1.5f);
        // Counts coins already collected plus Coin(Clone) objects still lying, since some may not
        // be picked up yet; the chest's amount varies from 9 to 17.
        int coins = statTracker.st.coins + Object.FindObjectsOfType<Transform>().Count(t => t.name == "Coin(Clone)");
        Assert.InRange(coins, 9, 17);
        // Hitting both chests again must add no item and no coins.
        Put(0, 7);
        Do("tap 640 600");
        Put(3, 7);
        Do("tap 640 600");
        Wait(1.5f);
        Assert.Equal("", SlotItem(1));
        Assert.Equal(coins, statTracker.st.coins + Object.FindObjectsOfType<Transform>().Count(t => t.name == "Coin(Clone)"));
    }

    [Fact]
    public void ShopOpensAfterItsDialogueAndBuysOnlyWithEnoughCoins()
    {
        Shop();
        Assert.True(On("ShopPopUp(Clone)"));
        int coins = statTracker.st.coins;
        // Coins come from the chest reached in Shop. The range leaves the Iron Collar unaffordable
        // while covering the 5 coins a biscuit costs.
        Assert.InRange(coins, 5, 29);
        Yes("Iron Collar");
        Assert.Equal("Not enough coins.", Text("ShopStatus"));
        // A refused purchase leaves coins unchanged.
        Assert.Equal(coins, statTracker.st.coins);
        Ui("Health Biscuit");
        Assert.Contains("Buy Health Biscuit?", Text("Prompt"));
        Ui("YesButton");
        Assert.Equal("Misha bought Health Biscuit!", Text("ShopStatus"));
        Assert.Equal(coins - 5, statTracker.st.coins);
        Assert.Equal("Health Biscuit", SlotItem(0));
        Ui("CloseShopButton");
        Wait(0.1f);
        Assert.False(On("ShopPopUp(Clone)"));
    }

    [Fact]
    public void QuestUiShowsItsGoalsAndGoesWithTheFloor()
    {
        Start();
        // Goals are listed one per line under the title, each with its remaining count.
        Assert.Equal("Lost and Found\nSlime: 2 left\nLost Toy: 1 left", Text("QuestText"));
        WalkEast(15, 0, 0.6f);
        Ui("YesButton");
        Wait(0.1f);
        // Confirming the exit removes the quest UI along with the floor and moves to stage 1.
        Assert.Null(Find("QuestUI(Clone)"));
        Assert.Equal(1, levelManager.levelMan.currentStage);
    }

    [Fact]
    public void EquippingRaisesArmorAndMaxHpAndUnequippingOrASecondItemTakesThemBack()
    {
        Start();
        Backpack();
        WalkEast(10, 0, 0.6f);
        WalkEast(12, 0, 0.6f);
        int max = Hp.playerMaxHealth;
        Ui("InventoryButton");
        Yes("Leather Collar");
        Assert.Equal(2, Armor);
        // The collar adds 2 armor and 10 max health. Equipping Lost Toy removes both, and
        // EquipmentCheck flips from 0 to 4.
        Assert.Equal(max + 10, Hp.playerMaxHealth);
        Yes("Lost Toy");
        Assert.Equal(0, Armor);
        Assert.Equal(max, Hp.playerMaxHealth);
        Assert.True(Inventory.inv.EquipmentCheck(4));
        Assert.False(Inventory.inv.EquipmentCheck(0));
        Yes("Leather Collar");
        Assert.False(Inventory.inv.EquipmentCheck(4));
        Assert.Equal(2, Armor);
        Ui("InventoryButton");
        WalkEast(4, 0, 0.6f);
        // Current health now exceeds the collarless max, so the unequip below has to clamp it.
        Assert.True(Hp.playerCurrentHealth > max);
        Ui("InventoryButton");
        Ui("Leather Collar");
        Assert.Equal("Unequip", Text("YesButton"));
        Ui("YesButton");
        Wait(0.1f);
        Assert.Equal(0, Armor);
        Assert.Equal(max, Hp.playerMaxHealth);
        // Unequipping clamps current health down to the restored max.
        Assert.Equal(max, Hp.playerCurrentHealth);
        Assert.False(Inventory.inv.EquipmentCheck(0));
    }

    [Fact]
    public void StackableItemsCountUpInOneSlotAndUsingOneCountsDown()
    {
        Shop(backpack: true);
        Yes("Health Biscuit");
        Yes("Health Biscuit");
        Ui("CloseShopButton");
        // Standing at (0,-10) for 3.5 s costs health, so the biscuit has something to heal.
        Put(0, -10); Wait(3.5f);
        int hurt = Hp.playerCurrentHealth;
        Assert.True(hurt < Hp.playerMaxHealth);
        Bag();
        Assert.Equal("Health Biscuit", SlotItem(0));
        // Two biscuits stack in slot 0 with count 2, leaving slot 1 empty.
        Assert.Equal("2", Amount(0));
        Assert.Equal("", SlotItem(1));
        Ui("Health Biscuit");
        Assert.Contains("Use <color=white>Health Biscuit</color>?", Text("Prompt"));
        Ui("YesButton");
        // A biscuit heals a quarter of max health, integer-divided and capped at max. With max 100
        // and 84 health, 84 + 25 = 109 is capped to 100.
        Assert.Equal(System.Math.Min(Hp.playerMaxHealth, hurt + Hp.playerMaxHealth / 4), Hp.playerCurrentHealth);
        Assert.Equal("Health Biscuit", SlotItem(0));
        // With one biscuit left, the count label is empty but the item stays in slot 0.
        Assert.Equal("", Amount(0));
    }

    [Fact]
    public void DraggingMovesToEmptySlotSwapsWithOccupiedAndReturnsHomeElsewhere()
    {
        Start();
        Backpack();
        WalkEast(8, 0, 0.6f);
        WalkEast(10, 0, 0.6f);
        WalkEast(12, 0, 0.6f);
        Bag();
        // Dropping on an empty slot moves the item and frees its old slot 2.
        Assert.True(Host.Drag("Leather Collar", "Slot 5"));
        Assert.Equal("", SlotItem(2));
        Assert.Equal("Leather Collar", SlotItem(5));
        // Dropping on an occupied slot swaps the two items: the pebble takes slot 1 and Lost Toy
        // goes to slot 0.
        Assert.True(Host.Drag("Shiny Pebble", "Slot 1"));
        Assert.Equal("Lost Toy", SlotItem(0));
        Assert.Equal("Shiny Pebble", SlotItem(1));
        // A drop outside any slot sends the item back to its own slot.
        Assert.True(Host.Drag("Lost Toy", "InventoryButton"));
        Assert.Equal("Lost Toy", SlotItem(0));
        Yes("Leather Collar");
        Assert.Equal(2, Armor);
        Ui("InventoryButton");
        WalkEast(8, -4, 0.6f);
        // The next pickup fills the first free slot, which is slot 2 freed by the collar.
        Assert.Equal("Warp Whistle", SlotItem(2));
    }

    [Fact]
    public void QuestCompletesOnlyWhenEveryGoalIsDoneAndOtherPickupsDoNotCount()
    {
        Start();
        // Kills one slime at a time so the counter is seen going from 2 to 1 to done.
        KillSlimes(1);
        Assert.Equal("Lost and Found\nSlime: 1 left\nLost Toy: 1 left", Text("QuestText"));
        KillSlimes(1);
        WalkEast(8, 0, 0.6f);
        Assert.Equal("Lost and Found\nSlime: done\nLost Toy: 1 left", Text("QuestText"));
        // Event 40 stays unset while Lost Toy is open, even after an unrelated pickup.
        Assert.False(gameEventManager.geMan.EventChecker(40));
        Assert.Equal("Misha found Shiny Pebble!", Status);
        WalkEast(10, 0, 0.6f);
        Assert.Equal("Lost and Found\nSlime: done\nLost Toy: done", Text("QuestText"));
        Assert.Equal("Lost and Found complete!", Status);
        Assert.True(gameEventManager.geMan.EventChecker(40));
    }
}
