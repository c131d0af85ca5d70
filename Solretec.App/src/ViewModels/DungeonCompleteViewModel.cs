/*
 * Snapshots the run's held loot at construction, grouping pending stacks by item id and adding
 * PendingGold as coins, and formats the elapsed time; Close claims the held loot and then calls
 * the closing callback.
 */
using CommunityToolkit.Mvvm.Input;

namespace Solretec.App.ViewModels;

/// <summary>The end of a dungeon run: the held loot (PendingLoot and PendingGold) and Claim, which delivers it.</summary>
public sealed partial class DungeonCompleteViewModel : ViewModelBase
{
    private readonly GameService _game;
    private readonly Action _closed;

    public DungeonCompleteViewModel(GameService game, string runName, TimeSpan elapsed, Action closed)
    {
        _game = game;
        _closed = closed;
        RunName = runName;
        // Minutes are not split into hours: 125 seconds reads "2m 05s" and 75 minutes "75m 00s".
        Summary = $"{(int)elapsed.TotalMinutes}m {elapsed.Seconds:00}s";
        var combat = game.Player.Combat;
        // Stacks of one item merge into one total, so 3 and 4 show as 7.
        var held = combat.PendingLoot.GroupBy(s => s.ItemId).Select(g => (g.Key, Amount: (long)g.Sum(s => s.Amount)));
        if (combat.PendingGold > 0)
            held = held.Append(("coins", combat.PendingGold));
        Drops = held.Select(h => new OfflineGainItemViewModel(game.ItemDefinitions.GetById(h.Key)?.DisplayName ?? h.Key, h.Amount)).ToList();
    }

    public string RunName { get; }
    public string Summary { get; }
    public IReadOnlyList<OfflineGainItemViewModel> Drops { get; }
    public bool HasDrops => Drops.Count > 0;

    [RelayCommand]
    private void Close()
    {
        _game.Combat.ClaimHeldLoot(_game.Player);
        _closed();
    }
}
