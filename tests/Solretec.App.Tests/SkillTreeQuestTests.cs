/*
 * Tests the skill tree page, the main window's navigation to and from a tree, and the quest page,
 * each on a fresh GameService. The skill tree tests set a skill level directly, then unlock and
 * reset nodes through page commands while watching the point totals and the reset scroll count.
 * The quest tests share a setup that records kills and adds logs before the page is built. They
 * then move the game clock with Tick to decide when a quest may be turned in.
 */
using Solretec.App.ViewModels;
using Solretec.Core.PlayerModel;

namespace Solretec.App.Tests;

public class SkillTreeQuestTests
{
    /// <summary>
    /// An empty page type, used only as a distinct object that the main window can return to.
    /// </summary>
    private sealed class TestPage : ViewModelBase;

    [Fact]
    public void UnlockingSpendsPointsOnlyOncePrerequisiteIsUnlockedAndResetRefunds()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        // Setting Level 50 directly skips earning XP; at this level the page offers three points.
        p.Skills.All["woodcutting"] = new SkillProgress { Level = 50 };
        // A reset uses up a scroll, as the next test shows, so one is added here for the reset at
        // the end.
        game.Inventory.AddItem(p, "tree_reset_scroll", 1);
        var page = new SkillTreeViewModel(game, "woodcutting");
        var swing = page.EfficiencyNodes.Single(n => n.Def.Id == "woodcutting_swift_swing");
        var windfall = page.SignatureNodes.Single(n => n.Def.Id == "woodcutting_windfall");

        // Windfall needs another node unlocked first, so this attempt changes nothing and spends
        // no points.
        windfall.UnlockCommand.Execute(null);
        Assert.False(windfall.IsUnlocked);
        Assert.Equal(3, page.AvailablePoints);

        swing.UnlockCommand.Execute(null);
        Assert.True(swing.IsUnlocked);
        Assert.True(windfall.IsAvailable);
        // Swing costs one point, which leaves two of the three.
        Assert.Equal((1, 2), (page.SpentPoints, page.AvailablePoints));

        // The reset relocks the tree and returns the spent point, using up the scroll.
        page.ResetTreeCommand.Execute(null);
        Assert.False(swing.IsUnlocked);
        Assert.Equal(3, page.AvailablePoints);
    }

    [Fact]
    public void ResetTakesAScrollBoughtInTheShopAndWithoutOneRefundsNothing()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        p.Skills.All["woodcutting"] = new SkillProgress { Level = 50 };
        game.Wallet.AddGold(p, 10_000);
        // Buys the scroll through the shop page with ample gold. The tick that follows runs before
        // the tree page is built, and both the purchase statistic and the scroll count then read
        // one.
        new ShopViewModel(game).Tabs.SelectMany(t => t.Items).Single(c => c.Item.DisplayName == "Tree Reset Scroll").BuyCommand.Execute(null);
        game.Tick(DateTime.UtcNow);
        var page = new SkillTreeViewModel(game, "woodcutting");
        var swing = page.EfficiencyNodes.Single(n => n.Def.Id == "woodcutting_swift_swing");
        Assert.Equal((1, 1), (p.Statistics.Economy.TreeResetScrollsPurchased, page.ResetScrollCount));

        swing.UnlockCommand.Execute(null);
        // This first reset uses up the only scroll.
        page.ResetTreeCommand.Execute(null);
        Assert.False(swing.IsUnlocked);
        Assert.Equal(0, page.ResetScrollCount);

        swing.UnlockCommand.Execute(null);
        // With no scroll left, the reset is refused: the node stays unlocked and the status
        // message says where to get one.
        page.ResetTreeCommand.Execute(null);
        Assert.True(swing.IsUnlocked);
        Assert.Equal("Reset Tree needs a Tree Reset Scroll: buy one in the Shop.", page.StatusMessage);
    }

    [Fact]
    public void TreeButtonOpensTreeAndBackReturnsToThePageBefore()
    {
        // MainWindowViewModel takes no GameService, so the static Current is set first; that
        // shared static is why tests run one at a time.
        GameService.Current = new GameService(new TempPaths());
        var vm = new MainWindowViewModel();
        var skillPage = new TestPage();
        vm.CurrentPage = skillPage;

        // Opening the tree replaces the current page, and Back must restore that exact instance,
        // which Assert.Same checks.
        vm.OpenSkillTree("woodcutting");
        var tree = Assert.IsType<SkillTreeViewModel>(vm.CurrentPage);
        tree.BackCommand.Execute(null);

        Assert.Same(skillPage, vm.CurrentPage);
    }

    [Fact]
    public void StartingQuestTakesItsItemsAndNeedsPrerequisites()
    {
        var (game, p, page) = QuestReadyToStart();
        // The quests come in content order: Lost Shipment first, then a quest that requires it.
        var shipment = page.Quests[0];
        var scholar = page.Quests[1];
        Assert.True(shipment.CanStart);
        Assert.Equal(["Lost Shipment"], scholar.MissingRequirements);

        shipment.StartCommand.Execute(null);

        Assert.True(shipment.IsInProgress);
        // Starting took ten of the thirteen logs, leaving the three extra.
        Assert.Equal(3, game.Inventory.GetQuantity(p, "pine_logs"));
    }

    [Fact]
    public void TurningInAfterItsTimeGivesRewards()
    {
        var (game, p, page) = QuestReadyToStart();
        var shipment = page.Quests[0];
        // Tick times are offset from the player's LastSeenAt, not from the real clock.
        var start = p.LastSeenAt;
        shipment.StartCommand.Execute(null);

        // Four minutes in, turn-in is refused and the quest stays in progress. At five minutes it
        // succeeds, so the quest's required time falls between the two.
        game.Tick(start.AddMinutes(4));
        shipment.TurnInCommand.Execute(null);
        Assert.True(shipment.IsInProgress);

        game.Tick(start.AddMinutes(5));
        shipment.TurnInCommand.Execute(null);

        Assert.True(shipment.IsTurnedIn);
        Assert.Equal(100, p.Wallet.Gold);
        Assert.Equal(1, game.Inventory.GetQuantity(p, "copper_axe"));
        Assert.Equal(250, p.Skills.All["woodcutting"].Experience);
        // Hiding completed quests drops the turned-in one from the list.
        page.HideCompleted = true;
        Assert.DoesNotContain(shipment, page.Quests);
    }

    /// <summary>A new player holding Lost Shipment's kills and logs, plus 3 logs more.</summary>
    private static (GameService, Player, QuestViewModel) QuestReadyToStart()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        // The kills are recorded straight through the quest service rather than by fighting.
        for (var i = 0; i < 5; i++) game.Quests.RecordKill(p, "field_rat");
        game.Inventory.AddItem(p, "pine_logs", 13);
        return (game, p, new QuestViewModel(game));
    }
}
