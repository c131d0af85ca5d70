/*
 * Drives the combat view models against a real GameService on temporary paths: each test fires
 * page commands, then advances game time in one-second ticks until a kill or a page change. Most
 * tests use StrongFighter for quick, safe kills and FightUntilAKill, which starts a named enemy's
 * fight and fails if no kill comes within 60 ticks. The tests cover locked cards, dungeon held
 * loot and its claim, overflow claims, style skill XP, spell rune costs, auto-eat and its presets,
 * auto-potion, per-style loadouts and the arena status line.
 */
using Solretec.App.ViewModels;
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.PlayerModel;

namespace Solretec.App.Tests;

public class CombatPagesTests
{
    [Fact]
    public void FightStartsCombatAndTicksBringAKill()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        var page = new CombatViewModel(game);
        var now = DateTime.UtcNow;

        page.EnemyCards.First(c => c.Name == "Field Rat").FightCommand.Execute(null);

        Assert.True(player.Combat.IsInCombat);
        Assert.Equal("field_rat", player.Combat.CurrentEnemyId);
        // The loop stops at the first recorded kill, so 120 is only an upper bound on the ticks.
        for (var s = 1; s <= 120 && player.Statistics.Combat.TotalMonstersKilled == 0; s++)
            game.Tick(now.AddSeconds(s));
        Assert.True(player.Statistics.Combat.TotalMonstersKilled > 0);
        // The kill's XP is expected in attack, which StyleSkillId uses for every style other than
        // strength, defensive melee, ranged and magic.
        Assert.True(player.Skills.All["attack"].Experience > 0);
    }

    [Fact]
    public void LockedEnemyAndLockedDungeonCannotBeFought()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        var lurker = new CombatViewModel(game).EnemyCards.First(c => c.Name == "Abyss Lurker");
        var boss = new DungeonsViewModel(game, _ => { }).Dungeons.Single().Boss;

        // Both locked commands are executed before any check, so the asserts below show that
        // neither started a fight or began holding dungeon loot.
        Assert.True(lurker.IsLocked);
        lurker.FightCommand.Execute(null);
        Assert.True(boss.IsLocked);
        boss.EnterCommand.Execute(null);

        Assert.False(player.Combat.IsInCombat);
        Assert.False(player.Combat.IsHoldingLoot);
    }

    [Fact]
    public void DungeonRunEndsOnCompletePageWhoseClaimMovesHeldLootIntoInventory()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        // High slayer and hitpoints levels together with the huge stats are set so the boss run
        // can start and finish within the 60 ticks below.
        player.Skills.All["slayer"] = new SkillProgress { Level = 60 };
        player.Skills.All["hitpoints"] = new SkillProgress { Level = 99 };
        player.CombatStats.Base.AttackPower = 100_000;
        player.CombatStats.Base.Defense = 100_000;
        // Captures the page the dungeons view model navigates to; the tick loop ends as soon as
        // one is shown.
        ViewModelBase? shown = null;
        var dungeons = new DungeonsViewModel(game, page => shown = page);
        var now = DateTime.UtcNow;

        dungeons.Dungeons.Single().Boss.EnterCommand.Execute(null);
        for (var s = 1; s <= 60 && shown is null; s++)
            game.Tick(now.AddSeconds(s));

        var complete = Assert.IsType<DungeonCompleteViewModel>(shown);
        Assert.False(player.Combat.IsInCombat);
        // While a run holds loot, CombatSystem.Deliver puts drops into PendingLoot and coins into
        // PendingGold, so the bones show on the complete page but not yet in the bag.
        Assert.Equal(0, game.Inventory.GetQuantity(player, "wyrm_bones"));
        Assert.Contains(complete.Drops, d => d.Name == "Wyrm Bones");
        // Closing claims the held loot into the bag and the gold into the wallet, empties
        // PendingLoot and navigates back to the same dungeons view model.
        complete.CloseCommand.Execute(null);
        Assert.True(game.Inventory.GetQuantity(player, "wyrm_bones") >= 2);
        Assert.True(player.Wallet.Gold >= 500);
        Assert.Empty(player.Combat.PendingLoot);
        Assert.Same(dungeons, shown);
    }

    [Fact]
    public void FightOnTheCombatPageDeliversTheLootOfARunLeftUnclaimedAndItsOwn()
    {
        var (game, player, page) = StrongFighter();
        player.Skills.All["slayer"] = new SkillProgress { Level = 60 };
        player.Skills.All["hitpoints"] = new SkillProgress { Level = 99 };
        ViewModelBase? shown = null;
        var now = DateTime.UtcNow;
        new DungeonsViewModel(game, page => shown = page).Dungeons.Single().Boss.EnterCommand.Execute(null);
        for (var s = 1; s <= 60 && shown is null; s++)
            game.Tick(now.AddSeconds(s));
        Assert.IsType<DungeonCompleteViewModel>(shown);

        // The player leaves the complete page without Claim and fights on the Combat page.
        page.EnemyCards.First(c => c.Name == "Field Rat").FightCommand.Execute(null);
        // The clock continues from second 61 so these ticks come after the run's; the loop stops
        // once the total kill count reaches two.
        for (var s = 61; s <= 180 && player.Statistics.Combat.TotalMonstersKilled < 2; s++)
            game.Tick(now.AddSeconds(s));

        // Starting a normal fight must deliver the unclaimed run's bones along with the rat's own
        // drop and clear the holding flag.
        Assert.True(game.Inventory.GetQuantity(player, "wyrm_bones") >= 2);
        Assert.True(game.Inventory.GetQuantity(player, "bones") >= 1);
        Assert.False(player.Combat.IsHoldingLoot);
    }

    [Fact]
    public void OverflowItemIsClaimedOnlyWhenTheBagHasRoom()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddToOverflow(player, "bones", 3);
        // With capacity 0 the first claim fails and the item stays in overflow; restoring
        // BaseCapacity lets the second claim move all 3 bones.
        player.Inventory.Capacity = 0;
        var page = new DungeonsViewModel(game, _ => { });

        page.OverflowItems.Single().ClaimCommand.Execute(null);
        Assert.True(page.HasOverflow);

        player.Inventory.Capacity = Inventory.BaseCapacity;
        page.OverflowItems.Single().ClaimCommand.Execute(null);
        Assert.Equal(3, game.Inventory.GetQuantity(player, "bones"));
        Assert.False(page.HasOverflow);
    }

    [Fact]
    public void ChosenStyleTrainsItsSkillAndKillsTrainHitpoints()
    {
        var (game, player, page) = StrongFighter();

        page.StyleOptions.Single(o => o.Label == "Strength").SelectCommand.Execute(null);
        FightUntilAKill(game, page, "Field Rat");

        Assert.Equal(PlayerCombatStyle.StrengthMelee, player.Combat.SelectedStyle);
        Assert.True(player.Skills.All["strength"].Experience > 0);
        // No attack entry should exist at all, because the strength style sends the style XP to
        // strength; hitpoints still gets a third of the kill's XP.
        Assert.False(player.Skills.All.ContainsKey("attack"));
        Assert.True(player.Skills.All["hitpoints"].Experience > 0);
    }

    [Fact]
    public void MagicCastsTheChosenSpellWithItsRunes()
    {
        var (game, player, page) = StrongFighter();
        // The magic level, a staff in the weapon slot and runes are set so the magic style matches
        // the weapon and Wind Bolt can be cast.
        player.Skills.All["magic"] = new SkillProgress { Level = 15, Experience = 2_500 };
        player.Equipment.Slots[EquipmentSlot.Weapon] = "pine_staff";
        game.Inventory.AddItem(player, "wind_rune", 50);
        game.Inventory.AddItem(player, "ember_rune", 50);

        page.StyleOptions.Single(o => o.Label == "Magic").SelectCommand.Execute(null);
        Assert.True(page.IsMagicStyle);
        page.Spells.Single(s => s.DisplayName == "Wind Bolt").CastCommand.Execute(null);
        FightUntilAKill(game, page, "Field Rat");

        Assert.Equal("wind_bolt", player.Combat.SelectedSpellId);
        Assert.True(game.Inventory.GetQuantity(player, "wind_rune") < 50);
        // Ember runes act as a control: only the selected spell's rune cost is removed per cast,
        // so they must stay at 50.
        Assert.Equal(50, game.Inventory.GetQuantity(player, "ember_rune"));
        // Anything above the starting 2,500 XP shows the kill was credited to magic.
        Assert.True(player.Skills.All["magic"].Experience > 2_500);
    }

    [Fact]
    public void AutoEatBoughtInTheShopEatsTheStarredFoodBelowTheThreshold()
    {
        var (game, player, page) = StrongFighter();
        Assert.True(page.IsAutoEatLocked);
        player.Wallet.Gold = 500;
        new ShopViewModel(game).Tabs.SelectMany(t => t.Items).Single(i => i.Item.DisplayName == "Auto-Eat I").BuyCommand.Execute(null);
        game.Inventory.AddItem(player, "cooked_minnow", 5);
        game.Tick(DateTime.UtcNow);
        Assert.False(page.IsAutoEatLocked);

        page.ToggleAutoEatCommand.Execute(null);
        page.Foods.Single(f => f.DisplayName == "Cooked Minnow").ToggleAutoEatCommand.Execute(null);
        // Health 1 leaves the player below the threshold; the test expects exactly one minnow
        // eaten (5 to 4) and health raised above 1.
        player.Combat.CurrentHealth = 1;
        FightUntilAKill(game, page, "Field Rat");

        Assert.Equal(4, game.Inventory.GetQuantity(player, "cooked_minnow"));
        Assert.True(player.Combat.CurrentHealth > 1);
    }

    [Fact]
    public void AtTierThreeTheActivePresetIsAddedRenamedFilledAndEaten()
    {
        var (game, player, page) = StrongFighter();
        player.Wallet.Gold = 13_000;
        // The 13,000 gold is set to buy every tier in ContentDatabase.AutoEatTiers, which gives
        // the preset controls used below.
        foreach (var tier in ContentDatabase.AutoEatTiers)
            game.AutoEatTiers.Buy(player, tier.ItemId);
        game.Inventory.AddItem(player, "cooked_minnow", 5);
        page.ToggleAutoEatCommand.Execute(null);

        page.AddPresetCommand.Execute(null);
        page.Presets.Single(p => p.Active).Name = "Rats";
        page.Foods.Single().ToggleAutoEatCommand.Execute(null);
        player.Combat.CurrentHealth = 1;
        FightUntilAKill(game, page, "Field Rat");

        // Adding a preset keeps the original "Preset" and adds a new active one, renamed to Rats;
        // the starred food is recorded in that active preset.
        Assert.Equal(["Preset", "Rats"], player.AutoEat.Presets.Select(p => p.Name));
        Assert.Equal("Cooked Minnow", page.PresetItems.Single().Name);
        Assert.Equal(4, game.Inventory.GetQuantity(player, "cooked_minnow"));
    }

    [Fact]
    public void AutoPotionDrinksTheStarredWardingPotionWhichLightsTheWard()
    {
        var (game, player, page) = StrongFighter();
        game.Inventory.AddItem(player, "warding_potion", 2);
        game.Tick(DateTime.UtcNow);

        page.ToggleAutoPotionCommand.Execute(null);
        page.Potions.Single(p => p.DisplayName == "Warding Potion").ToggleAutoPotionCommand.Execute(null);
        FightUntilAKill(game, page, "Field Rat");

        // One of the two potions is drunk during the fight, and a freshly built PrayerViewModel
        // must see the ward it lit.
        Assert.Equal(1, game.Inventory.GetQuantity(player, "warding_potion"));
        Assert.True(new PrayerViewModel(game).IsWardActive);
    }

    [Fact]
    public void LoadoutIsKeptPerStyleGroup()
    {
        var (game, player, page) = StrongFighter();
        // Ten prayer points let Stone Skin be switched on through its loadout command under the
        // starting style.
        player.Prayer.CurrentPoints = 10;
        page.Prayers.Single(p => p.Name == "Stone Skin").CommandLoadout.Execute(null);
        page.ToggleAutoPotionCommand.Execute(null);

        // Switching to ranged shows that group's empty loadout; switching to Defensive restores
        // the prayer and auto-potion setting, so the starting style and Defensive share one
        // loadout.
        page.StyleOptions.Single(o => o.Label == "Ranged").SelectCommand.Execute(null);
        Assert.Empty(player.Prayer.ActivePrayerIds);
        Assert.False(page.IsAutoPotionOn);

        page.StyleOptions.Single(o => o.Label == "Defensive").SelectCommand.Execute(null);
        Assert.Equal(["stone_skin"], player.Prayer.ActivePrayerIds);
        Assert.True(page.Prayers.Single(p => p.Name == "Stone Skin").IsDesired);
        Assert.True(page.IsAutoPotionOn);
    }

    [Fact]
    public void OverflowChipOnTheCombatPageMovesTheItemIntoTheBag()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddToOverflow(player, "bones", 3);
        var page = new CombatViewModel(game);

        page.OverflowItems.Single().MoveToInventoryCommand.Execute(null);

        Assert.Equal(3, game.Inventory.GetQuantity(player, "bones"));
        Assert.False(page.HasOverflow);
    }

    /// <summary>
    /// With 100,000 attack power against a small defence level, CombatSystem.HitChance gives about
    /// 1.0, and 100,000 defence makes the enemy's chance near 0, so kills come fast and the player
    /// survives.
    /// </summary>
    private static (GameService, Player, CombatViewModel) StrongFighter()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        player.CombatStats.Base.AttackPower = 100_000;
        player.CombatStats.Base.Defense = 100_000;
        return (game, player, new CombatViewModel(game));
    }

    private static void FightUntilAKill(GameService game, CombatViewModel page, string enemy)
    {
        var now = DateTime.UtcNow;
        page.EnemyCards.First(c => c.Name == enemy).FightCommand.Execute(null);
        for (var s = 1; s <= 60 && game.Player.Statistics.Combat.TotalMonstersKilled == 0; s++)
            game.Tick(now.AddSeconds(s));
        Assert.True(game.Player.Statistics.Combat.TotalMonstersKilled > 0);
    }

    [Fact]
    public void ArenaTogglesChangeTheStatusLine()
    {
        var page = new CombatArenaViewModel();
        var idle = page.StatusText;

        page.ToggleActionButton(0);
        page.ToggleTargetButton(2);
        Assert.Equal("Actions: 1 · Targets: 3 · Reactions: none", page.StatusText);

        page.ToggleActionButton(0);
        page.ToggleTargetButton(2);
        Assert.Equal(idle, page.StatusText);
    }
}
