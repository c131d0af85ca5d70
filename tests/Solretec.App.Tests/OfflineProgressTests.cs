/*
 * These tests cover the offline-progress summary that MainWindowViewModel shows for a loaded
 * player whose LastSeenAt lies in the past. Each test saves a player with past timestamps, then
 * sets a new GameService on the same paths as Current. Building the window model then catches up
 * the gap. The checks cover the duration text, the cap flag, skill and item gains, and that the
 * capped time is claimed once.
 */
using Solretec.App.ViewModels;

namespace Solretec.App.Tests;

public class OfflineProgressTests
{
    /// <summary>Saves a woodcutting player whose last tick and last sighting are <paramref name="away"/> back.</summary>
    private static async Task<TempPaths> SaveWoodcutterAway(TimeSpan away)
    {
        var paths = new TempPaths();
        var game = new GameService(paths);
        var player = game.CreatePlayer("Ann");
        // The activity start and LastSeenAt share one instant, so the whole gap counts as
        // woodcutting time.
        var then = DateTime.UtcNow - away;
        game.Activities.StartActivity(player, "pine_tree", then);
        player.LastSeenAt = then;
        await game.SaveAsync();
        return paths;
    }

    [Fact]
    public async Task LoadingPlayerAwayWhileWoodcuttingShowsItsGainsAndContinueGoesHome()
    {
        GameService.Current = new GameService(await SaveWoodcutterAway(TimeSpan.FromHours(3)));
        var vm = new MainWindowViewModel();

        var page = Assert.IsType<OfflineProgressViewModel>(vm.CurrentPage);
        // The away time is shown as hours and minutes, here "3h 0m" for three hours.
        Assert.Equal("3h 0m", page.AwayDuration);
        Assert.False(page.WasCapped);
        Assert.True(page.HasAwayProgress);
        var skill = Assert.Single(page.SkillGains);
        Assert.Equal("Woodcutting", skill.Name);
        Assert.True(skill.HasRankUp);
        // Pine logs are summed across every stack, so the reported quantity must match everything
        // gained.
        var logs = GameService.Current.Player.Inventory.Items.Where(i => i.ItemId == "pine_logs").Sum(i => (long)i.Amount);
        Assert.Contains(page.ItemGains, i => i.Name == "Pine Logs" && i.Quantity == logs && logs > 0);

        // Continue closes the summary and leaves the window on the home view, where CurrentPage is
        // null.
        page.ContinueCommand.Execute(null);

        Assert.Null(vm.CurrentPage);
    }

    [Fact]
    public async Task LoadingPlayerAwayWhileThievingShowsTheGoldGainedAmongTheItems()
    {
        var paths = new TempPaths();
        var game = new GameService(paths);
        var player = game.CreatePlayer("Ann");
        var then = DateTime.UtcNow - TimeSpan.FromHours(1);
        game.Thieving.StartThieving(player, "market_stall", then);
        player.LastSeenAt = then;
        await game.SaveAsync();
        GameService.Current = new GameService(paths);

        var page = Assert.IsType<OfflineProgressViewModel>(new MainWindowViewModel().CurrentPage);

        var gold = GameService.Current.Player.Wallet.Gold;
        // Elsewhere in these tests a new player's balance reads 0. The whole wallet is therefore
        // thieving income, and it must appear as a "Gold" item gain.
        Assert.Contains(page.ItemGains, i => i.Name == "Gold" && i.Quantity == gold && gold > 0);
    }

    [Fact]
    public async Task GapBeyondTheCapIsReportedAsCapped()
    {
        GameService.Current = new GameService(await SaveWoodcutterAway(TimeSpan.FromHours(20)));

        var page = Assert.IsType<OfflineProgressViewModel>(new MainWindowViewModel().CurrentPage);

        Assert.True(page.WasCapped);
        // Even when capped, AwayDuration reports the full 20 hours rather than the capped amount.
        Assert.Equal("20h 0m", page.AwayDuration);
    }

    [Fact]
    public async Task AnIdleCharacterClaimsItsCappedAbsenceOnceAndNotOnEachTick()
    {
        var paths = new TempPaths();
        var saving = new GameService(paths);
        var idle = saving.CreatePlayer("Ann");
        // Both timestamps are moved 20 hours back with no activity started, so only the absence
        // itself is claimed.
        idle.LastSeenAt = idle.State.LastTickAt = DateTime.UtcNow.AddHours(-20);
        await saving.SaveAsync();
        GameService.Current = new GameService(paths);

        var page = Assert.IsType<OfflineProgressViewModel>(new MainWindowViewModel().CurrentPage);
        var now = DateTime.UtcNow;
        // Five ticks one second apart after loading must not claim the gap again.
        for (var s = 1; s <= 5; s++)
            GameService.Current.Tick(now.AddSeconds(s));

        Assert.True(page.WasCapped);
        // Only 12 of the 20 hours away are recorded as claimed, and they are recorded just once
        // despite the extra ticks.
        Assert.Equal(TimeSpan.FromHours(12), GameService.Current.Player.Statistics.General.TotalOfflineTimeClaimed);
    }
}
