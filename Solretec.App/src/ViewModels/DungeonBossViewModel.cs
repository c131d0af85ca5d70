using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The boss of a dungeon: its drops, its slayer lock, and Enter (the fight, with its loot held until claimed).
/// The content defines no boss art, rolled names, slayer XP, entry cost or cooldown: those stay empty.
/// </summary>
public sealed partial class DungeonBossViewModel : ObservableObject
{
    private readonly GameService _game;
    private readonly AreaDef _area;

    public DungeonBossViewModel(GameService game, AreaDef area, EnemyDef boss)
    {
        _game = game;
        _area = area;
        Enemy = boss;
        AllDrops = boss.AlwaysDrops.Concat(boss.LootTable)
            .Select(d => new DropEntryViewModel(game.ItemDefinitions.GetById(d.ItemId)?.DisplayName ?? d.ItemId, $"{d.Chance:0.##%}"))
            .ToList();
        Refresh();
    }

    public EnemyDef Enemy { get; }
    public IImage? ImageIcon => null;
    public bool HasImage => ImageIcon is not null;
    public bool HasNoImage => !HasImage;
    public string RolledName => Enemy.DisplayName;
    public bool GrantsSlayerXp => false;
    public string LockReason => Enemy.SlayerLevelRequired > 0 ? $"Requires Slayer {Enemy.SlayerLevelRequired}" : "";
    public string CooldownText => "";
    public OfflineGainItemViewModel? Resource => null;
    public string ResourceIcon => "";
    public string ResourceAmount => "";
    public IReadOnlyList<DropEntryViewModel> AllDrops { get; }
    public bool HasDrops => AllDrops.Count > 0;

    [ObservableProperty] private bool _isLocked;

    public void Refresh() => IsLocked = !CombatService.MeetsSlayerRequirement(_game.Player, Enemy);

    [RelayCommand]
    private void Enter()
    {
        var player = _game.Player;
        if (_game.Combat.StartCombat(player, Enemy.Id, player.Combat.SelectedStyle, DateTime.UtcNow, _area.Id))
            _game.Combat.BeginLootHold(player);
    }
}
