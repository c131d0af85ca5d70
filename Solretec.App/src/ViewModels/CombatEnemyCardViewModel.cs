using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Combat;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// One enemy of one area on the Combat page (CharacterCardView): stats, badges, drops, the slayer lock, and Fight.
/// The content has no slayer tasks or enemy art, so IsSlayerTask is false and the icon is null.
/// </summary>
public sealed partial class CombatEnemyCardViewModel : ObservableObject
{
    private readonly GameService _game;
    private readonly AreaDef _area;
    private readonly EnemyDef _enemy;

    public CombatEnemyCardViewModel(GameService game, AreaDef area, EnemyDef enemy)
    {
        _game = game;
        _area = area;
        _enemy = enemy;
        var group = enemy.AttackStyle.ToGroup();
        AttackStyle = new(group.ToString(), $"{enemy.AttackStyle} attacker; countered by {CombatTriangleRules.CounteredBy(group)}");
        Drops = enemy.AlwaysDrops.Concat(enemy.LootTable)
            .Select(d => new DropEntryViewModel(game.ItemDefinitions.GetById(d.ItemId)?.DisplayName ?? d.ItemId, $"{d.Chance:0.##%}"))
            .ToList();
        Refresh();
    }

    public string Name => _enemy.DisplayName;
    public IImage? Icon => null;
    public bool HasIcon => Icon is not null;
    public bool HasNoIcon => !HasIcon;
    public bool IsBoss => _enemy.IsDungeonBoss;
    public bool IsSlayerTask => false;
    public string RequirementText => _enemy.SlayerLevelRequired > 0 ? $"Requires Slayer {_enemy.SlayerLevelRequired}" : "";
    public string StatsText => $"Lv {_enemy.CombatLevel} · {_enemy.MaxHp} HP · {_area.DisplayName}";
    public AttackStyleInfo AttackStyle { get; }
    public string AttackStyleIcon => _enemy.AttackStyle switch { CombatStyle.Ranged => "🏹", CombatStyle.Magic => "🔮", _ => "⚔️" };
    public string AttackStyleName => AttackStyle.Name;
    public IReadOnlyList<DropEntryViewModel> Drops { get; }
    public bool HasDrops => Drops.Count > 0;
    public bool ShowDrops => HasDrops;

    [ObservableProperty] private bool _isLocked;
    [ObservableProperty] private bool _isResistant;
    [ObservableProperty] private string _resistanceText = "";
    [ObservableProperty] private bool _hasStyleAdvantage;
    [ObservableProperty] private bool _hasStyleDisadvantage;

    /// <summary>The parts that follow the player: slayer level and chosen combat style.</summary>
    public void Refresh()
    {
        var player = _game.Player;
        var style = player.Combat.SelectedStyle;
        var triangle = CombatTriangleRules.HitChanceMultiplier(style.ToGroup(), _enemy.AttackStyle.ToGroup());
        IsLocked = !CombatService.MeetsSlayerRequirement(player, _enemy);
        IsResistant = EnemyImmunityRules.IsImmune(_enemy, style);
        ResistanceText = IsResistant ? $"Immune to {EnemyImmunityRules.DamageTypeLabel(style)}" : "";
        HasStyleAdvantage = triangle > 1;
        HasStyleDisadvantage = triangle < 1;
    }

    [RelayCommand]
    private void Fight()
    {
        var player = _game.Player;
        // Loot still held from a cleared dungeon run reaches the bag, and so does this fight's.
        if (_game.Combat.StartCombat(player, _enemy.Id, player.Combat.SelectedStyle, DateTime.UtcNow, _area.Id))
            _game.Combat.ClaimHeldLoot(player);
    }

    /// <summary>The enemy's attack style: its name and, as the tooltip, what counters it.</summary>
    public sealed record AttackStyleInfo(string Name, string Description);
}
