using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Combat page: the current enemy and its intent, and a card for every enemy of every area.
/// The fight itself runs in the engine's CombatSystem as GameService ticks.
/// </summary>
public sealed partial class CombatViewModel : ViewModelBase
{
    private readonly GameService _game;

    public CombatViewModel(GameService game)
    {
        _game = game;
        EnemyCards = new(ContentDatabase.Areas.SelectMany(area => area.SpawnTable
            .Select(s => s.MobId).Distinct()
            .Select(id => game.EnemyDefinitions.GetById(id))
            .OfType<EnemyDef>()
            .Select(enemy => new CombatEnemyCardViewModel(game, area, enemy))));
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    [ObservableProperty] private string _enemyName = "";
    [ObservableProperty] private string _enemyIntent = "";
    [ObservableProperty] private CombatEnemyCardViewModel? _selectedCard;

    public ObservableCollection<CombatEnemyCardViewModel> EnemyCards { get; }

    private void Refresh()
    {
        var combat = _game.Player.Combat;
        var enemy = combat.IsInCombat && combat.CurrentEnemyId is { } id ? _game.EnemyDefinitions.GetById(id) : null;
        EnemyName = enemy?.DisplayName ?? "Choose your opponent";
        EnemyIntent = enemy is null ? "Idle"
            : combat.EnemyRespawnAt is not null ? "Respawning"
            : $"{enemy.AttackStyle.ToGroup()} attack · {combat.CurrentEnemyHp}/{enemy.MaxHp} HP";
        foreach (var card in EnemyCards)
            card.Refresh();
    }
}
