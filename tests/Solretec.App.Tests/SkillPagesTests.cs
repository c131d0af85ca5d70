/*
 * Drives each skill page's view model against a real GameService for one new player, the way a
 * click would: a card's command starts or stops an activity, then a tick some seconds ahead lets
 * the engine run it. Each test then checks both the game state (current activity id, inventory
 * counts) and what the page shows (progress, stop reasons, labels). Items added through
 * _game.Inventory after a page is built are the ones its activity then uses, because the page and
 * the test read the same GameService.
 */
using Solretec.App.ViewModels;

namespace Solretec.App.Tests;

public class SkillPagesTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own GameService saving
    /// into its own fresh temporary folder.
    /// </summary>
    private readonly GameService _game = new(new TempPaths());

    /// <summary>
    /// Every test needs a current player, which the tests then reach through _game.Player.
    /// </summary>
    public SkillPagesTests() => _game.CreatePlayer("Ann");

    /// <summary>
    /// Moves the game to the given number of seconds past the current UTC time in a single tick.
    /// The tests expect that one tick to run every action that fits in the span.
    /// </summary>
    private void TickAfter(double seconds) => _game.Tick(DateTime.UtcNow.AddSeconds(seconds));

    [Fact]
    public void WoodcuttingCardChopsLogsAndXpReachesTheBar()
    {
        var page = new WoodcuttingViewModel(_game);

        // Selecting an idle card starts its activity. Selecting the same card again, further down,
        // stops it, so the command toggles.
        page.ActivityNodes[0].SelectCommand.Execute(null);
        TickAfter(10);

        Assert.Equal("pine_tree", _game.Player.State.CurrentActivityId);
        Assert.True(_game.Inventory.GetQuantity(_game.Player, "pine_logs") > 0);
        Assert.True(page.XpProgress > 0);
        // Ten seconds at three seconds per pine log gives three logs, and the card's owned count
        // shows that inventory figure as text.
        Assert.Equal("3", page.ActivityNodes[0].OwnedDisplay);

        // A second select on the running card stops the activity rather than restarting it.
        page.ActivityNodes[0].SelectCommand.Execute(null);
        Assert.Null(_game.Player.State.CurrentActivityId);
    }

    [Fact]
    public void LockedCardDoesNotStartAndSaysWhy()
    {
        var page = new WoodcuttingViewModel(_game);
        // The test expects ashwood_tree to be out of reach for a new player, so its card is
        // locked.
        var locked = page.ActivityNodes.Single(c => c.Id == "ashwood_tree");

        // Executing a locked card must not start anything; the page records a reason in StopReason
        // instead.
        locked.SelectCommand.Execute(null);

        Assert.True(locked.IsLocked);
        Assert.Null(_game.Player.State.CurrentActivityId);
        Assert.NotNull(page.StopReason);
    }

    [Fact]
    public void FishingAreaTabFishesItsFirstSpot()
    {
        var page = new FishingViewModel(_game);

        // SelectedArea is expected to be set as soon as the page is built, and its first node is
        // the minnow spot.
        page.SelectedArea!.Nodes[0].SelectCommand.Execute(null);
        TickAfter(10);

        Assert.Equal("minnow", _game.Player.State.CurrentActivityId);
        Assert.True(_game.Inventory.GetQuantity(_game.Player, "raw_minnow") > 0);
        Assert.StartsWith("🌊", page.Tide.StatusText);
    }

    [Fact]
    public void BurningLogsLightsTheFireAndRunningOutSaysWhy()
    {
        var page = new FiremakingViewModel(_game);
        // The two logs are added after the page exists. Burning uses both within the ten-second
        // tick, and then the activity stops itself.
        _game.Inventory.AddItem(_game.Player, "pine_logs", 2);

        page.Logs[0].BurnCommand.Execute(null);
        TickAfter(10);

        Assert.True(page.Fire.Progress > 0);
        Assert.Equal(0, _game.Inventory.GetQuantity(_game.Player, "pine_logs"));
        Assert.Null(_game.Player.State.CurrentActivityId);
        // Firemaking shows the stop reason on the log card's requirement line, not in a page-level
        // field.
        Assert.Equal("Stopped: out of materials.", page.Logs[0].RequirementText);
    }

    [Fact]
    public void CookingWithoutFireStopsAndThePageSaysWhy()
    {
        var page = new CookingViewModel(_game);
        // Three raw minnows and no fire: cooking stops before using any, so all three remain.
        _game.Inventory.AddItem(_game.Player, "raw_minnow", 3);

        page.Tabs[0].Recipes[0].SelectCommand.Execute(null);
        TickAfter(5);

        Assert.Null(_game.Player.State.CurrentActivityId);
        Assert.Equal("Stopped: the fire is out.", page.StopReason);
        Assert.True(page.Queue.IsVisible);
        Assert.Equal(3, _game.Inventory.GetQuantity(_game.Player, "raw_minnow"));
    }

    [Fact]
    public void SmeltingTabTurnsOreIntoBars()
    {
        var page = new SmithingViewModel(_game);
        // Four ore and seven seconds are expected to yield exactly two bars.
        _game.Inventory.AddItem(_game.Player, "copper_ore", 4);

        page.Tabs[0].Recipes[0].SelectCommand.Execute(null);
        TickAfter(7);

        Assert.Equal(2, _game.Inventory.GetQuantity(_game.Player, "copper_bar"));
        Assert.True(page.LevelProgress > 0);
    }

    [Fact]
    public void FletchingTierChoiceChangesWhatTheRecipeTakes()
    {
        var page = new Solretec.App.ViewModels.Activities.FletchingViewModel(_game);
        // The XP is added before anything is selected, so the recipe's level checks already see
        // it.
        _game.Skills.AddExperience(_game.Player, "fletching", 1000, DateTime.UtcNow);
        _game.Inventory.AddItem(_game.Player, "pine_logs", 1);
        _game.Inventory.AddItem(_game.Player, "iron_bar", 1);
        // The arrow card is found by id across every tab, so the test does not depend on which tab
        // holds it.
        var arrow = page.Tabs.SelectMany(t => t.AvailableActivityViewModels).Single(c => c.Id == "pine_arrow");

        // Steps the second ingredient to its next tier before starting. After that step it reads
        // Iron Bar, the single iron bar is used, and one craft yields 25 arrows.
        arrow.Ingredients[1].NextTierCommand!.Execute(null);
        arrow.SelectCommand.Execute(null);
        TickAfter(4);

        Assert.StartsWith("Iron Bar", arrow.Ingredients[1].Name);
        Assert.Equal(0, _game.Inventory.GetQuantity(_game.Player, "iron_bar"));
        Assert.Equal(25, _game.Inventory.GetQuantity(_game.Player, "pine_arrow"));
    }

    [Fact]
    public void CraftingGroupRecipeCraftsItsOutput()
    {
        var page = new CraftingViewModel(_game);
        _game.Inventory.AddItem(_game.Player, "copper_bar", 1);

        // Crafting nests its recipes as tab, then group, then recipe. The first one turns one
        // copper bar into one copper ring.
        page.Tabs[0].Groups[0].Recipes[0].SelectCommand.Execute(null);
        TickAfter(4);

        Assert.Equal(1, _game.Inventory.GetQuantity(_game.Player, "copper_ring"));
        Assert.True(page.CurrentLevelProgress > 0);
    }

    [Fact]
    public void TailoringRecipeWithoutInputsStopsAndSaysWhy()
    {
        var page = new TailoringViewModel(_game);

        // The inventory is left empty, so the first recipe finds no inputs and stops itself.
        page.Tabs[0].Groups[0].Activities[0].SelectCommand.Execute(null);
        TickAfter(4);

        Assert.Null(_game.Player.State.CurrentActivityId);
        // Tailoring shows its stop reason on the Activity line rather than in a StopReason
        // property.
        Assert.Equal("Stopped: out of materials.", page.Activity.Line);
    }

    [Fact]
    public void RunecraftingRuneCardCraftsRunes()
    {
        var page = new RunecraftingViewModel(_game);
        _game.Inventory.AddItem(_game.Player, "rune_essence", 5);

        // The rune group itself is the selectable card. Five essence and five seconds are expected
        // to give two wind runes.
        page.Tabs[0].RuneGroups[0].SelectCommand.Execute(null);
        TickAfter(5);

        Assert.Equal(2, _game.Inventory.GetQuantity(_game.Player, "wind_rune"));
        Assert.True(page.XpGain.IsVisible);
    }

    [Fact]
    public void AlchemyEntryBrewsPotion()
    {
        var page = new AlchemyViewModel(_game);
        _game.Inventory.AddItem(_game.Player, "sunleaf_herb", 2);

        // Two herbs and four seconds are expected to brew exactly one vigor potion.
        page.Tabs[0].Entries[0].SelectCommand.Execute(null);
        TickAfter(4);

        Assert.Equal(1, _game.Inventory.GetQuantity(_game.Player, "vigor_potion"));
        Assert.True(page.LevelProgressFraction > 0);
    }
}
