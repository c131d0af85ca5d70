/*
 * Groups the shop items by category into tabs with one card per item, and keeps the gold balance
 * and every card current. Each card gets Refresh as a callback, and RefreshOnUpdates also runs it
 * on game updates, so a purchase or a tick redraws the balance and all the cards together.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Shop page: one tab per shop category of <see cref="ContentDatabase.ShopItems"/>, and the gold balance.</summary>
public sealed partial class ShopViewModel : ViewModelBase
{
    private readonly GameService _game;

    public ShopViewModel(GameService game)
    {
        _game = game;
        Tabs = ContentDatabase.ShopItems.GroupBy(i => i.Category)
            .Select(g => new ShopTabViewModel(g.Key.ToString(), g.Select(i => new ShopItemCardViewModel(game, i, Refresh)).ToList()))
            .ToList();
        // Tabs[0] needs at least one shop item. GroupBy keeps categories in the order it first
        // meets them, so the first item's category is selected at the start.
        _selectedTab = Tabs[0];
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    public List<ShopTabViewModel> Tabs { get; }

    [ObservableProperty] private ShopTabViewModel? _selectedTab;

    /// <summary>The player's gold.</summary>
    [ObservableProperty] private string _goldBalanceText = "";

    private void Refresh()
    {
        GoldBalanceText = _game.Player.Wallet.Gold.ToString("N0");
        foreach (var card in Tabs.SelectMany(t => t.Items))
            card.Refresh();
    }
}
