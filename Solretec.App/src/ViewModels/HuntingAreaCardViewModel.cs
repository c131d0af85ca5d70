/*
 * Shows one hunting area and its contract. The constructor fixes the area's static text: the bait
 * cost, gold reward, guaranteed cloth and drop chances. Contract state is read live from the
 * player whenever a property is read. Commands change the player through the game's hunting
 * service and then call the changed callback. Refresh raises a change for every property so that
 * the view reads the live values again.
 */
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;
using Solretec.Core.Systems;

namespace Solretec.App.ViewModels;

/// <summary>
/// One hunting area: its target, bait cost and rewards, and the running contract's progress. Clicking the card
/// starts a contract here (taking the bait), or stops the one running here.
/// </summary>
public sealed partial class HuntingAreaCardViewModel : ObservableObject
{
    private readonly GameService _game;
    private readonly AreaDef _area;
    private readonly Action _changed;
    /// <summary>
    /// Null when the area needs no bait; the card then shows no cost and counts as always
    /// affordable.
    /// </summary>
    private readonly (string itemId, int qty)? _bait;

    public HuntingAreaCardViewModel(GameService game, AreaDef area, Action changed)
    {
        _game = game;
        _area = area;
        _changed = changed;
        _bait = HuntingService.GetBaitCost(area);
        AreaName = area.DisplayName;
        LevelRange = $"Lv {area.RecommendedCombatLevel}";
        // The target id is taken as set; when it has no enemy definition, the raw id is shown.
        TargetName = game.EnemyDefinitions.GetById(area.HuntingTargetEnemyId!)?.DisplayName ?? area.HuntingTargetEnemyId!;
        Cost = _bait is { } bait ? new(ItemName(bait.itemId), bait.qty) : null;
        // Gold per area level times the recommended level, so at 5 gold per level a level 12 area
        // shows "60 gold".
        Reward = $"{HuntingService.GoldPerAreaLevel * area.RecommendedCombatLevel:N0} gold";
        GuaranteedCloth = HuntingService.GetGuaranteedClothReward(area) is { } cloth ? new(ItemName(cloth.itemId), cloth.qty) : null;
        // Chances are fractions shown as a percent with one decimal, so 0.125 reads "12.5%".
        DropPool = HuntingService.GetRewardPreview(area, game.EnemyDefinitions)
            .Select(d => new DropEntryViewModel(ItemName(d.ItemId), $"{d.Chance * 100:0.#}%"))
            .ToList();
    }

    /// <summary>An item and how many (the bait cost, the guaranteed cloth).</summary>
    public sealed record ItemAmount(string Name, int Quantity);

    public string AreaName { get; }
    public string LevelRange { get; }
    public string TargetName { get; }
    public Bitmap? Icon => null;
    public bool HasIcon => Icon is not null;

    public ItemAmount? Cost { get; }
    public bool HasCost => Cost is not null;
    public string Reward { get; }
    public ItemAmount? GuaranteedCloth { get; }
    public bool HasGuaranteedCloth => GuaranteedCloth is not null;
    public IReadOnlyList<DropEntryViewModel> DropPool { get; }
    public bool HasDropPool => DropPool.Count > 0;

    public bool IsActive => _game.Player.Hunting.TargetAreaId == _area.Id;
    /// <summary>
    /// Kills over the contract size; the value is 0 whenever this area is not the target.
    /// </summary>
    public double ProgressFraction => IsActive ? (double)_game.Player.Hunting.KillsInContract / CombatSystem.HuntingContractKills : 0;
    public string ProgressText => $"{(IsActive ? _game.Player.Hunting.KillsInContract : 0)} / {CombatSystem.HuntingContractKills} kills";
    /// <summary>
    /// True when the area needs no bait; otherwise true only while the bag holds the full quantity.
    /// </summary>
    public bool CanAffordCost => _bait is not { } bait || _game.Inventory.HasAtLeast(_game.Player, bait.itemId, bait.qty);
    public string AutoRenewText => _game.Player.Hunting.AutoRenew ? "On" : "Off";

    /// <summary>
    /// The last reward shows only on the card of the area that paid it.
    /// </summary>
    public bool HasLastReward => _game.Player.Hunting.LastRewardAreaId == _area.Id;
    public string LastReward
    {
        get
        {
            var hunting = _game.Player.Hunting;
            var parts = new List<string> { $"{hunting.LastRewardGold:N0} gold" };
            // The item and cloth parts are added only when their ids are set; gold is always
            // listed.
            if (hunting.LastRewardItemId is { } item) parts.Add($"{hunting.LastRewardItemQty} × {ItemName(item)}");
            if (hunting.LastGuaranteedItemId is { } cloth) parts.Add($"{hunting.LastGuaranteedItemQty} × {ItemName(cloth)}");
            return string.Join(", ", parts);
        }
    }

    [RelayCommand]
    private void Start()
    {
        // The same click stops the contract here or starts one. Bait and any other running
        // contract are left to StartContract.
        if (IsActive)
            _game.Hunting.StopContract(_game.Player);
        else
            _game.Hunting.StartContract(_game.Player, _area.Id);
        _changed();
    }

    [RelayCommand]
    private void ToggleAutoRenew()
    {
        _game.Hunting.SetAutoRenew(_game.Player, !_game.Player.Hunting.AutoRenew);
        _changed();
    }

    /// <summary>
    /// An empty property name tells bindings that every property changed.
    /// </summary>
    internal void Refresh() => OnPropertyChanged(string.Empty);

    private string ItemName(string itemId) => _game.ItemDefinitions.GetById(itemId)?.DisplayName ?? itemId;
}
