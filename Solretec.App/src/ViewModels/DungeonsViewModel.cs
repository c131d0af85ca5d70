using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Dungeons page: every area whose spawn table holds a dungeon boss, entered through the boss card, and the
/// combat overflow to claim. When the boss of a run falls, the fight stops and the dungeon-complete page opens.
/// </summary>
public sealed partial class DungeonsViewModel : ViewModelBase
{
    private static DungeonsViewModel? _endingRuns;

    private readonly GameService _game;
    private readonly Action<ViewModelBase> _navigate;
    private readonly DelegateEventHandler<MonsterKilledEvent> _runEnd;
    private string _overflowShown = "";

    public DungeonsViewModel(GameService game, Action<ViewModelBase> navigate)
    {
        _game = game;
        _navigate = navigate;
        Dungeons = ContentDatabase.Areas.SelectMany(area => area.SpawnTable
                .Select(s => game.EnemyDefinitions.GetById(s.MobId))
                .OfType<EnemyDef>()
                .Where(e => e.IsDungeonBoss)
                .Select(boss => new DungeonEntryViewModel(area, new DungeonBossViewModel(game, area, boss))))
            .ToList();
        // The page opened last ends the runs, also while another page is shown.
        _runEnd = new(OnMonsterKilled);
        _endingRuns?._game.Engine.Unregister(_endingRuns._runEnd);
        _endingRuns = this;
        game.Engine.Register(_runEnd);
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    public IReadOnlyList<DungeonEntryViewModel> Dungeons { get; }
    public ObservableCollection<CombatOverflowItemViewModel> OverflowItems { get; } = [];
    [ObservableProperty] private bool _hasOverflow;

    private void OnMonsterKilled(Player player, MonsterKilledEvent e)
    {
        var combat = player.Combat;
        var dungeon = Dungeons.FirstOrDefault(d => d.Boss.Enemy.Id == e.EnemyId && d.Area.Id == combat.CurrentAreaId);
        // A run is a held-loot fight.
        if (dungeon is null || !combat.IsInCombat || !combat.IsHoldingLoot) return;
        var elapsed = DateTime.UtcNow - combat.CombatStartedAt;
        _game.Combat.StopCombat(player);
        _navigate(new DungeonCompleteViewModel(_game, dungeon.Name, elapsed, () => _navigate(this)));
    }

    private void Refresh()
    {
        foreach (var dungeon in Dungeons)
            dungeon.Boss.Refresh();

        // Rebuilt only when the overflow changes, so a chip isn't replaced under the pointer every tick.
        var overflow = _game.Player.CombatOverflow;
        var shown = string.Join(";", overflow.Select(s => $"{s.ItemId}:{s.Amount}"));
        if (shown == _overflowShown) return;
        _overflowShown = shown;
        OverflowItems.Clear();
        foreach (var stack in overflow)
            OverflowItems.Add(new(_game, stack.ItemId, stack.Amount, Refresh));
        HasOverflow = OverflowItems.Count > 0;
    }
}
