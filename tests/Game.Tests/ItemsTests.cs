using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

// Inventory and equipment, loot, crafting and enchanting, traders and the stash: driven as the
// game's scripts, keys and mouse drive them, on the start's map.
public class ItemsTests
{
    // The map with its opening played; the mouse away from every window.
    static void BootInMap()
    {
        Play.Opening();
        StandInInput.SetMousePosition(new Vector3(-10000f, -10000f, 0f));
        Engine.Step();
    }

    // The level scripts' snake_case helpers (internal to the game).
    static object Shadows(string name, params object[] args)
    {
        foreach (MethodInfo m in typeof(ScriptShadows).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (m.Name != name || ps.Length < args.Length) continue;
            object[] all = new object[ps.Length];
            for (int i = 0; i < all.Length; i++) all[i] = i < args.Length ? args[i] : ps[i].DefaultValue;
            return m.Invoke(null, all);
        }
        throw new MissingMethodException(name);
    }

    static void Press(KeyCode key)
    {
        StandInInput.SetKey(key, true);
        Engine.Step();
        StandInInput.SetKey(key, false);
        Engine.Step();
    }

    // The mouse comes over a UI object, for a frame.
    static void Hover(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
    }

    // A left click on a UI object.
    static void Click(GameObject target)
    {
        PointerEventData e = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        ExecuteEvents.Execute(target, e, ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    // A click on an equipment slot: the press selects it, the click submits it.
    static void ClickSlot(GuiItem slot)
    {
        EventSystem.current.SetSelectedGameObject(slot.gameObject);
        Click(slot.gameObject);
    }

    // The mouse comes over a row of the backpack list (shown a frame before), selecting it.
    static GuiItem HoverRow(int index)
    {
        Engine.Step();
        GuiItem row = GuiBackpack.Instance.GetComponentsInChildren<GuiItem>()[index];
        Hover(row.gameObject);
        return row;
    }

    // A rune of the runes list (the first category's row: runes 1, 2, 3).
    static GameObject Rune(int index)
    {
        return UnityEngine.Object.FindObjectOfType<GuiRunesScroller>().GetComponentsInChildren<GuiRunesRowElement>()[index].gameObject;
    }

    // A left click with the mouse on the middle of a UI object (the row buttons follow the mouse).
    static void ClickAt(GameObject target)
    {
        Vector3[] c = new Vector3[4];
        target.GetComponent<RectTransform>().GetWorldCorners(c);
        StandInInput.SetMousePosition((c[0] + c[2]) / 2f);
        Engine.Step();
        StandInInput.SetMouseButton(0, true);
        Engine.Step();
        StandInInput.SetMouseButton(0, false);
        Engine.Step();
    }

    static void ClickRowAction(GuiItem row, string action)
    {
        ClickAt(row.transform.Find(action).gameObject);
    }

    // The Yes of the message box that asks.
    static void ClickYes()
    {
        MessageBox box = MessageBox.Current();
        Assert.True(box != null && box.yesButton.gameObject.activeInHierarchy, "no question asked");
        Click(box.yesButton.gameObject);
    }

    // The player uses an object of the map (as when reaching it after a click on it).
    static void Interact(string name)
    {
        GameObject.Find(name).GetComponent<ObjectController>().OnInteract(Game.player);
        Engine.Step();
    }

    // The party's real-world side, where the loot lies.
    static void ToRealWorld()
    {
        Game.Instance.SwitchToRealworld(false, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
        Engine.Step();
    }

    static Item Dropped(string name)
    {
        foreach (IItem item in Game.Instance.droppedItems)
            if (item is Item && item.name == name) return (Item)item;
        return null;
    }

    // The hero walks to a point until it gets there (or the time is up).
    static void WalkTo(Vector3 target)
    {
        Script.actor.moveActorTo(Game.player, target, null, false);
        for (int i = 0; i < 1200 && (Game.player.transform.position - target).sqrMagnitude > 0.25f; i++) Engine.Step();
        Engine.Run(5);
    }

    static Item Equipped(Item.Slot slot)
    {
        return GuiSlots.GetEquippedItemBySlot(slot);
    }

    // A line typed into the game's console (opened with the ` key) and sent with Enter.
    static void Enter(string line)
    {
        Game.gameType = Game.GAME_TYPE.RECORD;
        if (!FirstScene.Current.console.isVisible) Press(KeyCode.BackQuote);
        StandInInput.TypeText(line);
        Engine.Step();
        Press(KeyCode.Return);
    }

    // The hero in play is given the items (console `item`), each worn in a slot that the inventory
    // shows for the hero; then every such slot is filled.
    static void WearsEach(string items)
    {
        foreach (string name in items.Split(' '))
        {
            Enter("item " + name);
            Assert.True(Game.player.usableItemSlot.Exists(s => Equipped(s) != null && Equipped(s).name == name), name);
        }
        Assert.All(Game.player.usableItemSlot, s => Assert.NotNull(Equipped(s)));
    }

    // ---- inventory and equipment ----

    [Fact]
    public void PressingIOpensTheInventoryAndPausesTheGame()
    {
        BootInMap();

        Press(KeyCode.I);

        Assert.True(GuiMain.Instance.inventoryEnabled);
        Assert.True(Game.Instance.paused);

        Press(KeyCode.I);

        Assert.False(GuiMain.Instance.inventoryEnabled);
        Assert.False(Game.Instance.paused);
    }

    // The inventory's row of the party's heroes: the mouse over one marks it, a click shows that hero.
    [Fact]
    public void InTheInventoryAClickOnAHerosPortraitShowsThatHero()
    {
        BootInMap();
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        Engine.Step();
        Press(KeyCode.I);

        CharacterSelectorInventory[] heroes = GuiInventory.Instance.GetComponentsInChildren<CharacterSelectorInventory>();
        Assert.Equal(new[] { "devourer_meta", "evia_meta" }, Array.ConvertAll(heroes, h => h.UniqueName));
        Hover(heroes[1].gameObject);
        Assert.True(heroes[1].chosenGraphics.activeSelf);
        Click(heroes[1].gameObject);

        Assert.Equal("evia_meta", Game.player.uniqueName);
        Assert.True(GuiMain.Instance.inventoryEnabled);
    }

    // The devourer wears his rune kinds and Evia her heavy kinds and staff, both the shared
    // ones, in every slot shown for them; a ring taken off the devourer is put on Evia in the inventory
    // (which gives the devourer back when it closes; `char 1` then brings Evia into play).
    [Fact]
    public void EachHeroWearsItsKindsAndARingPassesFromTheDevourerToEvia()
    {
        BootInMap();
        Enter("add_evia");
        WearsEach("rune_helm_06 rune_body_01 rune_melee_01 cloak_01 belt_01 necklace_01 ring_04 ring_06");
        Press(KeyCode.I);
        ClickSlot(GuiSlots.Instance.ringL);
        GuiItem row = HoverRow(0);
        Item ring = (Item)row.GetItem();
        ClickRowAction(row, "m_pcActionUnequip");
        Click(GuiInventory.Instance.GetComponentsInChildren<CharacterSelectorInventory>()[1].gameObject);
        ClickSlot(GuiSlots.Instance.ringL);
        ClickRowAction(HoverRow(0), "m_pcActionEquip");

        Assert.Equal("evia_meta", Game.player.uniqueName);
        Assert.Same(ring, Equipped(Item.Slot.RingL));
        Press(KeyCode.I);
        Enter("char 1");
        WearsEach("heavy_helm_01 heavy_armor_01 staff_01 heavy_gloves_01 heavy_boots_01 cloak_02 belt_02 necklace_02 ring_07");
    }

    [Fact]
    public void AScriptedItemIsWornWhenItsSlotIsFreeElseKeptInTheBackpack()
    {
        BootInMap();

        Shadows("add_item", "rune_melee_01");
        Shadows("add_item", "rune_melee_01");

        Item worn = Equipped(Item.Slot.Mainhand);
        Assert.Equal("rune_melee_01", worn.name);
        Assert.True((bool)Shadows("has_item", "rune_melee_01"));

        Shadows("remove_item", "rune_melee_01");

        Assert.False((bool)Shadows("has_item", "rune_melee_01"));
        Assert.Same(worn, Equipped(Item.Slot.Mainhand));
    }

    [Fact]
    public void TheRowButtonsUnequipJunkAndEquipAnItem()
    {
        BootInMap();
        Shadows("add_item", "rune_melee_01");
        Press(KeyCode.I);

        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);
        Item item = (Item)row.GetItem();
        ClickRowAction(row, "m_pcActionUnequip");

        Assert.Null(Equipped(Item.Slot.Mainhand));
        Assert.False(item.equipped);

        row = HoverRow(0);
        ClickRowAction(row, "m_pcActionJunk");

        Assert.True(item.junked);

        row = HoverRow(0);
        ClickRowAction(row, "m_pcActionEquip");

        Assert.Same(item, Equipped(Item.Slot.Mainhand));
        Assert.False(item.junked);
    }

    // The compare button shows the item beside the worn one, the character view titled for it.
    [Fact]
    public void TheCompareButtonOpensTheComparisonWithTheWornItem()
    {
        BootInMap();
        Shadows("add_item", "rune_melee_01");
        Shadows("add_item", "rune_melee_01");
        Press(KeyCode.I);

        ClickSlot(GuiSlots.Instance.mainhand);
        ClickRowAction(HoverRow(0), "m_pcActionCompare");
        Engine.Step();

        Assert.True(GuiMain.Instance.comparisonEnabled);
        Assert.Equal(GFLanguageManager.GetTextValue(202843), GuiMain.Instance.comparison.equipped.text);
    }

    // The drop button takes the item off and lays it on the ground by the hero.
    [Fact]
    public void TheDropButtonLaysTheItemOnTheGround()
    {
        BootInMap();
        ToRealWorld();
        Shadows("add_item", "rune_melee_01");
        Press(KeyCode.I);

        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);
        Item item = (Item)row.GetItem();
        ClickRowAction(row, "m_pcActionDrop");

        Assert.Null(Equipped(Item.Slot.Mainhand));
        Assert.Same(item, Dropped("rune_melee_01"));
        Assert.True((item.transform.position - Game.player.transform.position).magnitude < 5f);
    }

    // The inventory's enchant button: the first rune costs 5% of the item's price in gold, asked
    // first; without the gold the rune is refused. (The first enchant's tutorial is closed first.)
    [Fact]
    public void EnchantingFromTheInventoryCostsGold()
    {
        BootInMap();
        Script.actor.addPlayerItem("rune_melee_01", IItem.DropRarity.LOOTCOMMON);
        Script.actor.addRune(Gem.GemType.A2);
        Press(KeyCode.I);
        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);
        Item item = (Item)row.GetItem();
        ClickRowAction(row, "m_pcActionEnchant");
        Assert.True(TutorialMessage.visible);
        Press(KeyCode.Return);
        Hover(Rune(1));

        Click(Rune(1));
        Assert.Empty(item.runes);
        MessageBox.Current().ForceOK();
        Engine.Step();

        Shadows("add_gold", 5u);
        Click(Rune(1));
        ClickYes();

        Assert.Equal(new[] { Gem.GemType.A2 }, item.runes);
        Assert.Equal(0u, GameStats.gold);
    }

    // The backpack row shows the item's name coloured by its rarity (Utils.Color).
    [Fact]
    public void ABackpackRowShowsTheNameInTheRarityColour()
    {
        BootInMap();
        Shadows("add_item", "rune_melee_01");
        Press(KeyCode.I);

        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);
        Item item = (Item)row.GetItem();

        Color c = Utils.Colors.GetColors(item.itemRarity);
        string hex = ((int)Math.Round(c.r * 255)).ToString("X2") + ((int)Math.Round(c.g * 255)).ToString("X2") + ((int)Math.Round(c.b * 255)).ToString("X2");
        Assert.Equal("<color=#" + hex + ">" + item.itemName.text + "</color>", row.itemName.text);
    }

    // Keys 2 and 3: a soul charge of the worn soulstone buys back life (or mana).
    [Fact]
    public void KeyTwoSpendsASoulChargeToHeal()
    {
        BootInMap();
        Shadows("add_item", "soulstone_01");
        GameStats.SetSouls(GameStats.countSoulsForCharg);
        Script.actor.damage(40f, Game.player.uniqueName);
        float hurt = Game.player.life;

        Press(KeyCode.Alpha2);

        Assert.True(Game.player.life > hurt);
        Assert.Equal(0, GameStats.soulsCharges);
    }

    // ---- loot ----

    [Fact]
    public void WalkingOverDroppedSilverAddsItToTheGold()
    {
        BootInMap();
        ToRealWorld();
        uint gold = GameStats.gold;

        Script.spawn.spawnItem("silver", 10, new Vector3(3f, 0f, 0f));
        Engine.Run(60);
        Item silver = Dropped("silver");
        WalkTo(silver.transform.position);

        Assert.Equal(gold + 10, GameStats.gold);
        Assert.Null(Dropped("silver"));
    }

    // An item picked up from the ground is announced with its name in its rarity's colour.
    [Fact]
    public void PickingUpAnItemAnnouncesIt()
    {
        BootInMap();
        ToRealWorld();

        Script.spawn.spawnItem("rune_melee_01", 1, new Vector3(3f, 0f, 0f));
        Engine.Run(60);
        Item item = Dropped("rune_melee_01");
        WalkTo(item.transform.position);

        Assert.Same(item, Equipped(Item.Slot.Mainhand));
        string name = Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity));
        Assert.Contains(GuiScreenCaption.Instance.pickedItemMessage, m => m.line2.text == name && m.gameObject.activeInHierarchy);
    }

    // The rarity an item rolls for its drop rarity and roll (1-20).
    [Fact]
    public void TheRarityRollFollowsTheDropRarity()
    {
        BootInMap();
        RandomEffectsManager effects = Game.Instance.randomEffectManager;

        Assert.Equal(IItem.ItemRarity.COMMON, effects.RandomItemRarity(IItem.DropRarity.COMMON, 15));
        Assert.Equal(IItem.ItemRarity.MAGIC, effects.RandomItemRarity(IItem.DropRarity.COMMON, 16));
        Assert.Equal(IItem.ItemRarity.RARE, effects.RandomItemRarity(IItem.DropRarity.MAGIC, 20));
        Assert.Equal(IItem.ItemRarity.RARE, effects.RandomItemRarity(IItem.DropRarity.UNIQUE, 17));
        Assert.Equal(IItem.ItemRarity.UNIQUE, effects.RandomItemRarity(IItem.DropRarity.QUEST, 1));
        Assert.Equal(IItem.ItemRarity.COMMON, effects.RandomItemRarity(IItem.DropRarity.QUEST, 0));
    }

    [Fact]
    public void AKilledEnemyDropsItsSilver()
    {
        BootInMap();
        ToRealWorld();
        AIController enemy = GameObject.Find("skeleton").GetComponent<AIController>();
        enemy.dropGoldNum = 1;
        enemy.dropGoldChance = 100;
        enemy.dropSouls = false;

        Script.actor.kill(enemy);
        Engine.Run(60);

        Item silver = Dropped("silver");
        Assert.NotNull(silver);
        Assert.True((silver.transform.position - enemy.transform.position).magnitude < 10f);
        Assert.True(((ItemResource)silver).count > 0);
    }

    // ---- gathering ----

    [Fact]
    public void GatheringAnOreVeinDropsItsResource()
    {
        BootInMap();
        ToRealWorld();

        Interact("ore_vein");
        Engine.Run(90);

        Item drop = Dropped("silver");
        Assert.NotNull(drop);
        Assert.True((drop.transform.position - GameObject.Find("ore_vein").transform.position).magnitude < 10f);
        Assert.False(GameObject.Find("ore_vein").GetComponent<ObjectController>().isInteractable);
    }

    // The enchanting place opens the runes window: slot, then item, then rune; the rune goes into
    // the item, which rises one rarity, and leaves the stock.
    [Fact]
    public void AnEnchantingPlaceSetsAnOwnedRuneIntoAnItem()
    {
        BootInMap();
        Script.actor.addPlayerItem("rune_melee_01", IItem.DropRarity.LOOTCOMMON);
        Script.actor.addRune(Gem.GemType.A1);
        Item item = Equipped(Item.Slot.Mainhand);

        Interact("enchant_place");
        Assert.True(GuiMain.Instance.runesEnabled);
        Assert.True(TutorialMessage.visible);
        Press(KeyCode.Return);
        ClickSlot(GuiSlots.Instance.mainhand);
        Click(HoverRow(0).gameObject);
        Hover(Rune(0));
        Click(Rune(0));
        ClickYes();

        Assert.Equal(new[] { Gem.GemType.A1 }, item.runes);
        Assert.Equal(IItem.ItemRarity.MAGIC, item.itemRarity);
        Assert.Equal(0, GameStats.GetRuneCount(Gem.GemType.A1));
    }

    // ---- crafting ----

    // The smith's anvil opens the crafting window: the shop window with no merchant and no stock
    // of its own (Script.shop.startShop(smith) loads none); its opening runs to the end, showing the
    // inventory's capacity (hidden when the inventory, looked at first, closed).
    [Fact]
    public void TheAnvilOpensTheCraftingWindow()
    {
        BootInMap();
        Press(KeyCode.I);
        Press(KeyCode.I);

        Interact("crafting_anvil");

        Assert.True(GuiMain.Instance.shopBuyEnabled);
        Assert.Equal("", GuiInventory.Instance.shopName);
        Assert.True(GuiInventory.Instance.inventoryCapacity.activeSelf);
    }

    // An item made of parts (here the merchant's rune, needing a spare soulstone): refused while the
    // part is not in the backpack; then crafting spends the gold and the part and gives the item.
    [Fact]
    public void CraftingAnItemTakesItsPartsAndIsRefusedWithoutThem()
    {
        BootInMap();
        Shadows("add_item", "soulstone_01");
        Shadows("add_gold", 100u);
        Shadows("start_shop", "akram", "merch_akram");
        Engine.Step();
        foreach (IItem stock in ShopsManager.Instance.lastOpenedShop.items.Keys) stock.itemParts.Add("soulstone_01"); // the recipe
        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);

        Click(row.gameObject);
        Assert.False(MessageBox.Current().yesButton.gameObject.activeInHierarchy); // "not enough", no offer
        MessageBox.Current().ForceOK();
        Engine.Step();
        Assert.Null(Equipped(Item.Slot.Mainhand));

        Shadows("add_item", "soulstone_01");
        Click(row.gameObject);
        ClickYes();

        Assert.Equal(0u, GameStats.gold);
        Assert.Null(Game.player.GetInventoryItemName("soulstone_01"));
        Assert.Equal("rune_melee_01", Equipped(Item.Slot.Mainhand).name);
    }

    // ---- traders and the stash ----

    [Fact]
    public void BuyingFromAMerchantCostsGoldAndGivesTheItem()
    {
        BootInMap();
        Shadows("add_gold", 500u);

        Shadows("start_shop", "akram", "merch_akram");
        Engine.Step();
        Assert.True(GuiMain.Instance.shopBuyEnabled);
        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);
        Assert.Equal("100", row.priceText.text);
        Click(row.gameObject);
        ClickYes();

        Assert.Equal(400u, GameStats.gold);
        Assert.Equal("rune_melee_01", Equipped(Item.Slot.Mainhand).name);
        Assert.False(ShopsManager.Instance.GetShop("akram").savedItems.ContainsKey("rune_melee_01"));
    }

    // Buying costs price x buy ratio x rarity; selling pays price x sell ratio x rarity, at least 1.
    [Fact]
    public void ShopPricesFollowTheRatiosAndTheRarity()
    {
        BootInMap();
        Shop akram = ShopsManager.Instance.GetShop("akram");
        Item item = UnityEngine.Object.Instantiate(Items.Instance.GetItem("rune_melee_01"));

        Assert.Equal(100f, akram.GetBuyPrice(item));
        Assert.Equal(10f, akram.GetSellPrice(item));
        item.itemRarity = IItem.ItemRarity.RARE;
        Assert.Equal(200f, akram.GetBuyPrice(item));
        Assert.Equal(20f, akram.GetSellPrice(item));
        item.priceGold = 2;
        Assert.Equal(4f, akram.GetBuyPrice(item));
        Assert.Equal(1f, akram.GetSellPrice(item));
    }

    // Switching the shop to selling (arrow keys): a click on a row sells the item at the shop's
    // sell price (price x sell ratio x rarity, rounded up); a right click on a rune's row logs no
    // exception.
    [Fact]
    public void SellingToAMerchantPaysTheShopsSellPrice()
    {
        BootInMap();
        Script.actor.addRune(Gem.GemType.A1);
        Script.actor.addPlayerItem("rune_melee_01", IItem.DropRarity.LOOTCOMMON);
        Script.actor.addPlayerItem("rune_melee_01", IItem.DropRarity.LOOTCOMMON);
        Item worn = Equipped(Item.Slot.Mainhand);
        Shadows("start_shop", "akram", "merch_akram");
        Engine.Step();

        Press(KeyCode.RightArrow);
        Assert.True(GuiMain.Instance.shopSellEnabled);
        ClickSlot(GuiSlots.Instance.mainhand);
        GuiItem row = HoverRow(0);
        Assert.Equal("10", row.priceText.text);
        Click(row.gameObject);

        Assert.Equal(10u, GameStats.gold);
        Assert.False((bool)Shadows("has_item", "rune_melee_01"));
        Assert.Same(worn, Equipped(Item.Slot.Mainhand));

        ClickSlot(GuiSlots.Instance.gems);
        GuiItem rune = HoverRow(0);
        Assert.IsType<Gem>(rune.GetItem());
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try { ExecuteEvents.Execute(rune.gameObject, new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right }, ExecuteEvents.pointerClickHandler); }
        finally { Console.SetOut(stdout); }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    // The merchant's "junk" answer sells every junked item and nothing else.
    [Fact]
    public void AMerchantBuysAllTheJunkAtOnce()
    {
        BootInMap();
        Script.actor.addPlayerItem("rune_melee_01", IItem.DropRarity.LOOTCOMMON);
        Script.actor.addPlayerItem("rune_melee_01", IItem.DropRarity.LOOTCOMMON);
        Item worn = Equipped(Item.Slot.Mainhand);
        Game.player.JunkItem(Script.actor.getItemInventory("rune_melee_01"));

        Assert.Equal(10, Script.shop.getJunkItemsSellValue("akram"));
        Script.shop.sellJunkItems("akram");

        Assert.Equal(10u, GameStats.gold);
        Assert.False((bool)Shadows("has_item", "rune_melee_01"));
        Assert.Same(worn, Equipped(Item.Slot.Mainhand));
    }

    [Fact]
    public void TheStashKeepsAnItemGivenAndGivesItBack()
    {
        BootInMap();
        Shadows("add_item", "rune_melee_01");
        Shadows("add_item", "rune_melee_01");
        Item spare = Script.actor.getItemInventory("rune_melee_01");

        Interact("stash");
        Assert.True(GuiMain.Instance.stashTakeEnabled);
        Press(KeyCode.RightArrow);
        Assert.True(GuiMain.Instance.stashGiveEnabled);
        ClickSlot(GuiSlots.Instance.mainhand);
        Click(HoverRow(0).gameObject);

        Assert.Contains(spare, GameStats.GetStashItems());
        Assert.False((bool)Shadows("has_item", "rune_melee_01"));

        Press(KeyCode.RightArrow);
        Assert.True(GuiMain.Instance.stashTakeEnabled);
        ClickSlot(GuiSlots.Instance.mainhand);
        Click(HoverRow(0).gameObject);

        Assert.DoesNotContain(spare, GameStats.GetStashItems());
        Assert.Same(spare, Script.actor.getItemInventory("rune_melee_01"));
    }
}
