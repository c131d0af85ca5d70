/*
 * Prices and buys one Shop entry for the player held by GameService. Cost and TryBuy test the same
 * cases in the same order (cosmetic, auto-eat tier, offline extension, upgrade, then item by the
 * unit), so the price shown always belongs to the route that buys. Purchase stores any refusal
 * reason in _refusal and calls the changed callback. Refresh turns that reason, ownership and bag
 * space into the card's badges and buttons.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// One Shop card. Upgrades and Cosmetics are one-off unlocks (<see cref="IsSingleItem"/>), bought through the
/// account-upgrade, auto-eat, offline-hour or cosmetic service; every other card sells its item by the unit
/// through <see cref="EconomyService.BuyItem"/>. A refused buy shows its reason on the warning badge.
/// </summary>
public sealed partial class ShopItemCardViewModel : ObservableObject
{
    /// <summary>
    /// One repository serves every card, and a shop id found in it marks the card as an auto-eat
    /// tier.
    /// </summary>
    private static readonly AutoEatTierDefinitionRepository AutoEatTiers = new();

    private readonly GameService _game;
    private readonly ShopItemDef _def;
    /// <summary>
    /// Null when no item definition shares the shop id.
    /// </summary>
    private readonly ItemDef? _item;
    private readonly AutoEatTierDef? _tier;
    private readonly Action _changed;
    /// <summary>
    /// The reason the last purchase failed. Each later purchase replaces it, with null on success.
    /// </summary>
    private string? _refusal;

    public ShopItemCardViewModel(GameService game, ShopItemDef def, Action changed)
    {
        _game = game;
        _def = def;
        _item = game.ItemDefinitions.GetById(def.Id);
        _tier = AutoEatTiers.GetById(def.Id);
        _changed = changed;
        Item = new(def.DisplayName, def.Description);
        IsSingleItem = def.Category is ShopCategory.Upgrades or ShopCategory.Cosmetics;
    }

    public ShopItemInfo Item { get; }
    public bool IsSingleItem { get; }
    public IBrush? AccentBrush => Application.Current?.FindResource("SolretecAccentBrush") as IBrush;
    public bool HasImage => false;
    public IImage? ImageSource => null;
    public string? BuyButtonTooltip => null;
    public bool HasBuyButtonTooltip => false;
    public string? PriceNote => null;
    public bool IsGuardianGif => false;
    public string? GuardianBadgeText => null;

    [ObservableProperty] private string _quantityText = "1";
    [ObservableProperty] private string _displayPrice = "";
    [ObservableProperty] private bool _hasBagSpace = true;
    [ObservableProperty] private bool _isOwnedIndicatorVisible;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasWarningBadge))] private string? _warningBadgeText;
    [ObservableProperty] private bool _hasSecondaryAction;
    [ObservableProperty] private string _secondaryActionText = "";

    public bool HasWarningBadge => WarningBadgeText is not null;

    /// <summary>
    /// Typing a quantity re-prices the card.
    /// </summary>
    partial void OnQuantityTextChanged(string value) => Refresh();

    /// <summary>
    /// Text that isn't a whole number buys zero units.
    /// </summary>
    [RelayCommand]
    private void Buy() => Purchase(int.TryParse(QuantityText, out var amount) ? amount : 0);

    [RelayCommand]
    private void Buy100() => Purchase(100);

    [RelayCommand]
    private void Buy1000() => Purchase(1000);

    /// <summary>Equips a bought cosmetic, or takes it off when it is the one worn.</summary>
    [RelayCommand]
    private void SecondaryAction()
    {
        _game.Cosmetics.Equip(_game.Player, _def.Id);
        _changed();
    }

    internal void Refresh()
    {
        var player = _game.Player;
        // Only cosmetics and auto-eat tiers can show as owned. A tier counts as owned when the
        // player's tier is at least this one's.
        var owned = _def.Category == ShopCategory.Cosmetics ? player.Cosmetics.UnlockedIds.Contains(_def.Id)
            : _tier is not null && player.AutoEat.OwnedTier >= _tier.Tier;
        var maxed = _def.Id == OfflineExtensionService.ItemId
            && OfflineExtensionService.GetPurchaseCount(player) >= OfflineExtensionService.MaxPurchases;
        // One-off unlocks are priced once. Other cards price the typed quantity, and unreadable
        // text is priced as zero.
        DisplayPrice = Cost(IsSingleItem ? 1 : int.TryParse(QuantityText, out var amount) ? amount : 0).ToString("N0");
        HasBagSpace = IsSingleItem || _game.Inventory.HasSpaceFor(player, _def.Id);
        IsOwnedIndicatorVisible = owned;
        // A refusal takes the badge ahead of the "Max" note for a fully bought offline extension.
        WarningBadgeText = _refusal ?? (maxed ? "Max" : null);
        HasSecondaryAction = _def.Category == ShopCategory.Cosmetics && owned;
        SecondaryActionText = player.Cosmetics.EquippedTitleId == _def.Id || player.Cosmetics.EquippedPortraitBorderId == _def.Id
            ? "Unequip" : "Equip";
    }

    private void Purchase(int amount)
    {
        var cost = Cost(amount);
        // The price is taken before the attempt. After a refused buy, the reason is chosen in this
        // order: no bag space for a unit item, then too little gold, otherwise a generic refusal.
        _refusal = TryBuy(amount) ? null
            : !IsSingleItem && !_game.Inventory.HasSpaceFor(_game.Player, _def.Id) ? "Bag is full"
            : _game.Player.Wallet.Gold < cost ? "Not enough gold"
            : "Can't buy";
        _changed();
    }

    /// <summary>
    /// Only the last arm scales with the amount: a unit price of 12 bought 100 at a time costs
    /// 1,200.
    /// </summary>
    private long Cost(int amount) => _def.Category switch
    {
        ShopCategory.Cosmetics => EconomyService.BuyPrice(_item!),
        _ when _tier is not null => _tier.Price,
        _ when _def.Id == OfflineExtensionService.ItemId => _game.OfflineExtensions.GetCost(_game.Player),
        ShopCategory.Upgrades => _game.AccountUpgrades.GetCost(_game.Player, _def.Id),
        _ => EconomyService.BuyPrice(_item!) * amount,
    };

    private bool TryBuy(int amount) => _def.Category switch
    {
        ShopCategory.Cosmetics => _game.Cosmetics.Buy(_game.Player, _def.Id),
        _ when _tier is not null => _game.AutoEatTiers.Buy(_game.Player, _def.Id),
        _ when _def.Id == OfflineExtensionService.ItemId => _game.OfflineExtensions.Buy(_game.Player),
        ShopCategory.Upgrades => _game.AccountUpgrades.Buy(_game.Player, _def.Id),
        _ => _game.Economy.BuyItem(_game.Player, _def.Id, amount),
    };
}

/// <summary>The name and caption a Shop card shows.</summary>
public sealed record ShopItemInfo(string DisplayName, string Subject);
