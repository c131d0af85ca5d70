/*
 * These tests drive the gear, inventory, shop and tools view models through their commands. They
 * check equipment slots, tool loadout, inventory quantities and gold. The gear tests read the
 * Attack total as text from StatLines after each change. The shop and inventory tests rely on
 * EconomyService prices and on a tab filter being set before the purchases it should route.
 */
using Solretec.App.ViewModels;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.Tests;

public class GearInventoryToolsTests
{
    [Fact]
    public void EquipThenUnequipThroughGearPageReturnsSwordAndMovesTotalAttack()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddItem(player, "copper_sword", 1);
        var page = new GearViewModel(game);
        // The local function queries StatLines on each call, so it sees the total recomputed after
        // every equip or unequip.
        string TotalAttack() => page.StatLines.Single(l => l.Name == "Attack").Total;
        var before = TotalAttack();

        // Clicking the empty weapon slot opens the picker, whose only item is the sword just
        // added. Clicking the same slot when it is filled unequips instead.
        page.Slots.Single(s => s.Slot == EquipmentSlot.Weapon).Command.Execute(null);
        page.PickerItems.Single().Command.Execute(null);

        Assert.Equal("copper_sword", player.Equipment.Slots[EquipmentSlot.Weapon]);
        Assert.Equal(0, game.Inventory.GetQuantity(player, "copper_sword"));
        // Attack moves from 5 to 9, so the copper sword adds 4. Unequipping must return it to 5.
        Assert.Equal("9", TotalAttack());
        Assert.Equal("5", before);

        page.Slots.Single(s => s.Slot == EquipmentSlot.Weapon).Command.Execute(null);

        Assert.Null(player.Equipment.Slots[EquipmentSlot.Weapon]);
        Assert.Equal(1, game.Inventory.GetQuantity(player, "copper_sword"));
        Assert.Equal(before, TotalAttack());
    }

    [Fact]
    public void TakingOffOneOfTwoSameRingsKeepsTheOtherRingsBonus()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddItem(player, "copper_ring", 2);
        var page = new GearViewModel(game);
        string TotalAttack() => page.StatLines.Single(l => l.Name == "Attack").Total;

        // Each ring slot is opened and filled in turn. Once the first ring is worn, the picker
        // offers only the one ring left.
        foreach (var slot in new[] { EquipmentSlot.Ring1, EquipmentSlot.Ring2 })
        {
            page.Slots.Single(s => s.Slot == slot).Command.Execute(null);
            page.PickerItems.Single().Command.Execute(null);
        }
        // The total drops from 7 with two rings to 6 with one. From the 5 base seen in the weapon
        // test, each copper ring therefore adds 1, and Ring2 keeps its bonus.
        Assert.Equal("7", TotalAttack());

        page.Slots.Single(s => s.Slot == EquipmentSlot.Ring1).Command.Execute(null);

        Assert.Equal("copper_ring", player.Equipment.Slots[EquipmentSlot.Ring2]);
        Assert.Equal("6", TotalAttack());
    }

    [Fact]
    public void SellingStackAfterConfirmingAddsCorePriceInGold()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddItem(player, "iron_ore", 3);
        var page = new InventoryViewModel(game);

        page.Slots.Single().SelectCommand.Execute(null);
        // SellCommand only opens a confirmation, so the quantity stays at 3 until
        // ConfirmSellCommand runs.
        page.SellCommand.Execute(page.SelectedSlot!.SellActions.Single().Amount);

        Assert.True(page.IsSellConfirmOpen);
        Assert.Equal(3, game.Inventory.GetQuantity(player, "iron_ore"));

        page.ConfirmSellCommand.Execute(null);

        // The gold equals 3 times the EconomyService sell price, and selling the whole stack
        // leaves no slots.
        Assert.Equal(3 * EconomyService.SellPrice(game.ItemDefinitions.GetById("iron_ore")!), player.Wallet.Gold);
        Assert.Empty(page.Slots);
    }

    [Fact]
    public void BoughtToolGoesToTheTabFilteredToToolsAndOreToTheFirstTab()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Wallet.AddGold(player, 10_000);
        var shop = new ShopViewModel(game);
        // Buying "Inventory Tab" first creates Tabs[1]. The 10,000 gold covers it and the later
        // purchases.
        ShopCard(shop, "Inventory Tab").BuyCommand.Execute(null);
        var page = new InventoryViewModel(game);
        page.Tabs[1].ConfigureFilterCommand.Execute(null);
        // Tab 1 is filtered to Tools before anything is bought, so each purchase is routed by the
        // filters in place when it lands.
        page.FilterChips.Single(c => c.Label == "Tools").SelectCommand.Execute(null);

        ShopCard(shop, "Copper Pickaxe").BuyCommand.Execute(null);
        ShopCard(shop, "Copper Ore").BuyCommand.Execute(null);

        page.Tabs[1].SelectCommand.Execute(null);
        Assert.Equal(["Copper Pickaxe"], page.Slots.Select(s => s.Name));
        page.Tabs[0].SelectCommand.Execute(null);
        // The ore is not a tool, so it goes to the first tab instead of the filtered one.
        Assert.Equal(["Copper Ore"], page.Slots.Select(s => s.Name));
    }

    [Fact]
    public void ChoosingToolSetsLoadoutAndLockedToolIsRefused()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddItem(player, "copper_axe", 1);
        game.Inventory.AddItem(player, "iron_axe", 1);
        var page = new ToolsViewModel(game);

        // BeginCommand opens the woodcutting picker. The iron axe is locked for a new player, and
        // equipping it must leave no loadout entry at all.
        page.Slots.Single(s => s.SkillLabel == "Woodcutting").BeginCommand.Execute(null);
        var locked = page.PickerItems.Single(i => i.ItemId == "iron_axe");
        Assert.False(locked.IsUnlocked);
        locked.EquipCommand.Execute(null);
        Assert.False(player.ToolLoadout.ContainsKey("woodcutting"));

        page.PickerItems.Single(i => i.ItemId == "copper_axe").EquipCommand.Execute(null);

        // Equipping moves the axe out of inventory into the loadout, and the slot's label shows
        // its display name.
        Assert.Equal("copper_axe", player.ToolLoadout["woodcutting"]);
        Assert.Equal(0, game.Inventory.GetQuantity(player, "copper_axe"));
        Assert.Equal("Copper Axe", page.Slots.Single(s => s.SkillLabel == "Woodcutting").ToolName);
    }

    [Fact]
    public void ToolSwapIntoFullBagIsRefusedAndSaysSo()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        // Level 15 is written directly so the iron axe counts as usable. The two iron axes share
        // one picker entry.
        player.Skills.All["woodcutting"] = new SkillProgress { Level = 15 };
        player.ToolLoadout["woodcutting"] = "copper_axe";
        game.Inventory.AddItem(player, "iron_axe", 2);
        // With capacity 1 and the iron-axe stack filling that slot, the copper axe has nowhere to
        // go. The swap is refused, and both the loadout and the quantity of 2 stay unchanged.
        player.Inventory.Capacity = 1;
        var page = new ToolsViewModel(game);

        page.Slots.Single(s => s.SkillLabel == "Woodcutting").BeginCommand.Execute(null);
        page.PickerItems.Single().EquipCommand.Execute(null);

        Assert.True(page.ShowSwapFailure);
        Assert.Equal("copper_axe", player.ToolLoadout["woodcutting"]);
        Assert.Equal(2, game.Inventory.GetQuantity(player, "iron_axe"));
    }

    /// <summary>
    /// The helper finds a card by display name across all shop tabs. Single fails if the name is
    /// missing or appears twice.
    /// </summary>
    private static ShopItemCardViewModel ShopCard(ShopViewModel shop, string name) =>
        shop.Tabs.SelectMany(t => t.Items).Single(c => c.Item.DisplayName == name);
}
