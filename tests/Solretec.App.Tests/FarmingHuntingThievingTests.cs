/*
 * These tests drive the farming, hunting and thieving view models against a GameService built on
 * TempPaths. Instead of waiting in real time, they pass chosen future instants to Tick. Each test
 * creates the player "Ann" and acts only through view-model commands. It then checks both the
 * player's state and the view model's derived properties. The thieving-tree test goes through
 * MainWindowViewModel, which reads GameService.Current, so that static must be assigned before the
 * window model is built.
 */
using Solretec.App.ViewModels;
using Solretec.Core.Combat;

namespace Solretec.App.Tests;

public class FarmingHuntingThievingTests
{
    [Fact]
    public void PlantedHerbIsHarvestedIntoInventoryAfterGrowTime()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        var vm = new FarmingViewModel(game);
        // Assert.Single checks that a new player sees exactly one herb card and also returns that
        // card for the rest of the test.
        var sunleaf = Assert.Single(vm.HerbCards);

        sunleaf.Toggle.Execute(null);
        Assert.True(sunleaf.IsGrowing);
        // Ticking at an instant 121 seconds ahead advances growth without waiting. After the
        // harvest the patch must still be growing, so a harvest does not stop the herb.
        game.Tick(DateTime.UtcNow.AddSeconds(121));

        Assert.True(game.Inventory.GetQuantity(p, "sunleaf_herb") >= 2);
        // Stock on the card must equal the inventory quantity after the tick, so the card
        // refreshes from inventory when the game ticks.
        Assert.Equal(game.Inventory.GetQuantity(p, "sunleaf_herb"), sunleaf.Stock);
        Assert.Equal(20, p.Skills.All["farming"].Experience);
        Assert.True(sunleaf.IsGrowing);
    }

    [Fact]
    public void CompostWithoutOffalIsStarvedAndSecondPatchNeedsUnlock()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        // The 10,000 farming XP removes level as an obstacle, so duskroot's refusal at the next
        // steps is tied to the second patch being locked.
        game.Skills.AddExperience(p, "farming", 10_000, DateTime.UtcNow);
        var vm = new FarmingViewModel(game);
        var sunleaf = vm.HerbCards.Single(c => c.Definition.Id == "sunleaf");
        var duskroot = vm.HerbCards.Single(c => c.Definition.Id == "duskroot");

        sunleaf.Toggle.Execute(null);
        // The new player holds no offal, and compost switched on without it leaves the patch
        // flagged as starved.
        sunleaf.ToggleCompost.Execute(null);
        Assert.True(sunleaf.IsCompostStarved);
        duskroot.Toggle.Execute(null);
        Assert.False(duskroot.IsGrowing);

        // A second toggle on sunleaf stops it, and the empty Patches list confirms that duskroot
        // never got a patch.
        sunleaf.Toggle.Execute(null);
        Assert.Empty(p.Farming.Patches);
    }

    [Fact]
    public void StartingContractTakesBaitAndKillShowsProgressAndHuntingXp()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        // The three chickens are the contract's bait, and starting the contract must consume all
        // of them.
        game.Inventory.AddItem(p, "emberroost_chicken", 3);
        var vm = new HuntingViewModel(game);
        var hills = vm.Areas.Single(a => a.AreaName == "Ember Hills");

        hills.StartCommand.Execute(null);

        Assert.True(hills.IsActive);
        Assert.Equal(0, game.Inventory.GetQuantity(p, "emberroost_chicken"));
        var now = DateTime.UtcNow;
        // Combat is started directly in "ember_hills" with the enemy's HP forced to 0, so the next
        // Tick settles a kill that counts toward the active contract.
        game.Combat.StartCombat(p, "ember_wolf", PlayerCombatStyle.OffensiveMelee, now, "ember_hills");
        p.Combat.CurrentEnemyHp = 0;
        game.Tick(now.AddSeconds(3));
        // One kill out of 50 gives a ProgressFraction of 1 / 50 = 0.02.
        Assert.Equal("1 / 50 kills", hills.ProgressText);
        Assert.Equal(1.0 / 50, hills.ProgressFraction);
        // The kill gives Hunting the Ember Wolf's XP reward, as the style skill gets it.
        Assert.Equal(240, p.Skills.All["hunting"].Experience);
        // The 240 hunting XP from a single kill is enough for the page to report level 3.
        Assert.Equal(3, vm.Level);
    }

    [Fact]
    public void ContractWithoutBaitDoesNotStartAndActiveCardStopsIt()
    {
        var game = new GameService(new TempPaths());
        game.CreatePlayer("Ann");
        var vm = new HuntingViewModel(game);
        var hills = vm.Areas.Single(a => a.AreaName == "Ember Hills");
        var meadow = vm.Areas.Single(a => a.AreaName == "Green Meadow");

        // Without bait, Ember Hills refuses to start and reports CanAffordCost as false. Green
        // Meadow starts with no items added, and pressing StartCommand again on the active card
        // stops it.
        hills.StartCommand.Execute(null);
        Assert.False(hills.IsActive);
        Assert.False(hills.CanAffordCost);

        meadow.StartCommand.Execute(null);
        Assert.True(meadow.IsActive);
        meadow.StartCommand.Execute(null);
        Assert.False(meadow.IsActive);
    }

    [Fact]
    public void ThievingTreeButtonShowsAndOpensTheThievingTree()
    {
        // MainWindowViewModel reads GameService.Current when it is constructed, so the service and
        // its player are set up first.
        GameService.Current = new GameService(new TempPaths());
        GameService.Current.CreatePlayer("Ann");
        var vm = new MainWindowViewModel();
        vm.SelectedGatheringItem = vm.GatheringItems.Single(i => i.Label == "Thieving");
        var page = Assert.IsType<ThievingViewModel>(vm.CurrentPage);
        Assert.True(page.HasSkillTree);

        // The command runs on the page but changes CurrentPage on the window model, so the page
        // and the window share navigation.
        page.OpenSkillTreeCommand.Execute(null);

        var tree = Assert.IsType<SkillTreeViewModel>(vm.CurrentPage);
        Assert.Contains(tree.SignatureNodes, n => n.Def.Id == "thieving_silent_step");
    }

    [Fact]
    public void PickpocketingGivesGoldAndXpAndCatchShowsBanner()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        var vm = new ThievingViewModel(game);
        // A 20% catch chance is expected for market_stall before any attempt is made.
        Assert.Equal(20, vm.Targets.Single(t => t.Target == "market_stall").CatchChancePercent);

        vm.SelectTargetCommand.Execute("market_stall");
        Assert.True(vm.Targets.Single(t => t.Target == "market_stall").IsActive);
        // 100 attempts at a 20% catch chance: some succeed and some are caught.
        game.Tick(DateTime.UtcNow.AddSeconds(300));

        // The 300 seconds of ticks cover the 100 attempts, one every 3 seconds. Gold, thieving XP
        // and the drop feed show successes, and an active Caught banner shows at least one catch.
        Assert.True(p.Wallet.Gold > 0);
        Assert.True(p.Skills.All["thieving"].Experience > 0);
        Assert.NotEmpty(vm.DropFeed);
        Assert.True(vm.Caught.IsActive);
    }
}
