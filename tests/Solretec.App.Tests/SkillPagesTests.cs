using Solretec.App.ViewModels;

namespace Solretec.App.Tests;

public class SkillPagesTests
{
    private readonly GameService _game = new(new TempPaths());

    public SkillPagesTests() => _game.CreatePlayer("Ann");

    private void TickAfter(double seconds) => _game.Tick(DateTime.UtcNow.AddSeconds(seconds));

    [Fact]
    public void WoodcuttingCardChopsLogsAndXpReachesTheBar()
    {
        var page = new WoodcuttingViewModel(_game);

        page.ActivityNodes[0].SelectCommand.Execute(null);
        TickAfter(10);

        Assert.Equal("pine_tree", _game.Player.State.CurrentActivityId);
        Assert.True(_game.Inventory.GetQuantity(_game.Player, "pine_logs") > 0);
        Assert.True(page.XpProgress > 0);
        Assert.Equal("3", page.ActivityNodes[0].OwnedDisplay);

        page.ActivityNodes[0].SelectCommand.Execute(null);
        Assert.Null(_game.Player.State.CurrentActivityId);
    }

    [Fact]
    public void LockedCardDoesNotStartAndSaysWhy()
    {
        var page = new WoodcuttingViewModel(_game);
        var locked = page.ActivityNodes.Single(c => c.Id == "ashwood_tree");

        locked.SelectCommand.Execute(null);

        Assert.True(locked.IsLocked);
        Assert.Null(_game.Player.State.CurrentActivityId);
        Assert.NotNull(page.StopReason);
    }
}
