/*
 * Shows the player's bag and keeps its collections in step with the game: each game update, search
 * edit and user action calls Refresh, which rebuilds the tab list and the slot list only when a
 * signature string of what they show has changed. The chosen stack is kept as the ItemStack
 * itself, not as its slot, because slots are recreated on every rebuild. Selling records the
 * amount, then either opens a confirmation or goes straight to ConfirmSell, which picks the
 * EconomyService call by the stack's kind.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Inventory page: the bag's stacks tab by tab (or, while searching, every stack whose name matches),
/// the chosen stack's details and its sale (<see cref="EconomyService"/>, asking first while
/// <c>Player.ShowSellConfirmation</c> is on), and the tabs' rename, auto-filter and drag-to-tab
/// (<see cref="InventoryService"/>).
/// </summary>
public sealed partial class InventoryViewModel : ViewModelBase
{
    /// <summary>
    /// The auto-filter chips in display order; the null category is the "Any" rule.
    /// </summary>
    private static readonly (string Label, TabCategoryFilter? Category)[] FilterOptions =
        [("Any", null), ("Materials", TabCategoryFilter.Materials), ("Equipment", TabCategoryFilter.Equipment),
         ("Consumables", TabCategoryFilter.Consumables), ("Tools", TabCategoryFilter.Tools)];

    private readonly GameService _game;
    private readonly EquipmentDefinitionRepository _equipment = new();
    private int _activeTab;
    /// <summary>
    /// Index of the tab whose auto-filter panel is open, or null while it is closed.
    /// </summary>
    private int? _filterTab;
    private ItemStack? _selected;
    private int _pendingSellAmount;
    /// <summary>
    /// Signatures of the last built Tabs and Slots; clearing one forces the next Refresh to rebuild
    /// that list.
    /// </summary>
    private string _shownTabs = "";
    private string _shownSlots = "";

    public InventoryViewModel(GameService game)
    {
        _game = game;
        RefreshOnUpdates(_game, Refresh);
        Refresh();
    }

    public ObservableCollection<InventoryTabOptionViewModel> Tabs { get; } = [];
    public ObservableCollection<InventorySlotViewModel> Slots { get; } = [];
    public ObservableCollection<TabFilterChipViewModel> FilterChips { get; } = [];

    [ObservableProperty] private string _searchText = "";
    [ObservableProperty] private string _capacityText = "";
    [ObservableProperty] private string _goldText = "";
    [ObservableProperty] private bool _isFilterOpen;
    [ObservableProperty] private string _filterTitle = "";
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasSelection))] private InventorySlotViewModel? _selectedSlot;
    [ObservableProperty] private bool _isSellConfirmOpen;
    [ObservableProperty] private string _sellConfirmText = "";
    [ObservableProperty] private bool _isHoverOpen;
    [ObservableProperty] private InventorySlotViewModel? _hoveredItem;

    public bool HasSelection => SelectedSlot is not null;

    partial void OnSearchTextChanged(string value) => Refresh();

    public void BeginHover(InventorySlotViewModel slot)
    {
        HoveredItem = slot;
        IsHoverOpen = true;
    }

    public void EndHover() => IsHoverOpen = false;

    public void MoveSlotToTab(InventorySlotViewModel slot, int tabIndex)
    {
        _game.Inventory.MoveToTab(_game.Player, slot.Stack, tabIndex);
        Refresh();
    }

    /// <summary>Sells <paramref name="amount"/> of the chosen stack, or first asks while the player wants a confirmation.</summary>
    [RelayCommand]
    private void Sell(int amount)
    {
        // The amount is stored because ConfirmSell may run later from the confirmation dialog,
        // which passes no amount.
        _pendingSellAmount = amount;
        if (_game.Player.ShowSellConfirmation)
        {
            SellConfirmText = $"Sell {amount} × {SelectedSlot?.Name}?";
            IsSellConfirmOpen = true;
            return;
        }
        ConfirmSell();
    }

    [RelayCommand]
    private void ConfirmSell()
    {
        IsSellConfirmOpen = false;
        if (_selected is not { } stack) return;
        var player = _game.Player;
        // Unique gear sells by its instance id, unique catches by item id through their own call,
        // and every other stack as a plain item.
        if (stack.UniqueInstanceId is { } id)
            _game.Economy.SellUniqueItem(player, id, _pendingSellAmount);
        else if (stack.IsUniqueCatch)
            _game.Economy.SellUniqueCatch(player, stack.ItemId, _pendingSellAmount);
        else
            _game.Economy.SellItem(player, stack.ItemId, _pendingSellAmount);
        Refresh();
    }

    [RelayCommand]
    private void CancelSell() => IsSellConfirmOpen = false;

    internal void Select(InventorySlotViewModel slot)
    {
        _selected = slot.Stack;
        IsSellConfirmOpen = false;
        // The slot signature does not include the selection, so it is cleared to rebuild the slots
        // with the new IsSelected and SelectedSlot.
        _shownSlots = "";
        Refresh();
    }

    internal void SelectTab(int index)
    {
        _activeTab = index;
        Refresh();
    }

    internal void RenameTab(int index, string name)
    {
        _game.Inventory.RenameTab(_game.Player, index, name);
        _shownTabs = "";
        Refresh();
    }

    internal void ToggleFilter(int index)
    {
        _filterTab = _filterTab == index ? null : index;
        _shownTabs = "";
        Refresh();
    }

    private void SetFilter(int index, TabCategoryFilter? category)
    {
        _game.Inventory.SetTabFilter(_game.Player, index, new TabFilterRule { Category = category });
        _filterTab = null;
        Refresh();
    }

    private void Refresh()
    {
        var inventory = _game.Player.Inventory;
        // Keeps the active tab in range after tabs are removed: with 2 tabs and _activeTab at 3,
        // it falls back to tab 0.
        if (_activeTab >= inventory.TabNames.Count) _activeTab = 0;
        if (_selected is not null && !inventory.Items.Contains(_selected)) _selected = null;
        CapacityText = $"{inventory.Items.Count} / {inventory.Capacity}";
        GoldText = $"{_game.Player.Wallet.Gold:N0} gold";

        // For example, "Bag,Ores|1||Materials," means two tabs with tab 1 active, no filter panel
        // open, and only the first tab filtered.
        var shownTabs = string.Join(",", inventory.TabNames) + "|" + _activeTab + "|" + _filterTab + "|" +
                        string.Join(",", inventory.TabFilters.Select(f => f?.Category));
        if (shownTabs != _shownTabs)
        {
            _shownTabs = shownTabs;
            Tabs.Clear();
            for (var i = 0; i < inventory.TabNames.Count; i++)
                Tabs.Add(new InventoryTabOptionViewModel(i, inventory.TabNames[i], i == _activeTab, this));

            FilterChips.Clear();
            IsFilterOpen = _filterTab is not null;
            if (_filterTab is { } tab)
            {
                FilterTitle = $"Auto-filter for {inventory.TabNames[tab]}";
                // ElementAtOrDefault allows TabFilters to be shorter than TabNames; a missing rule
                // counts as no category, which marks the "Any" chip as current.
                var current = inventory.TabFilters.ElementAtOrDefault(tab)?.Category;
                foreach (var (label, category) in FilterOptions)
                    FilterChips.Add(new TabFilterChipViewModel(label, current == category, () => SetFilter(tab, category)));
            }
        }

        // Any change to a stack's id, amount, tab, lock or unique id, to the active tab, or to the
        // search text rebuilds the slots.
        var shownSlots = string.Join(",", inventory.Items.Select(s => $"{s.ItemId}{s.Amount}{s.TabIndex}{s.Locked}{s.UniqueInstanceId}")) +
                         "|" + _activeTab + "|" + SearchText;
        if (shownSlots == _shownSlots) return;
        _shownSlots = shownSlots;
        // The slot under the pointer is replaced, so its hover card closes.
        IsHoverOpen = false;
        Slots.Clear();
        // Reset before the loop, so it stays null when the chosen stack is not among the slots now
        // shown, for example when a search hides it.
        SelectedSlot = null;
        foreach (var stack in inventory.Items)
        {
            var def = _game.ItemDefinitions.GetById(stack.ItemId);
            var name = def?.DisplayName ?? stack.ItemId;
            // A non-empty search lists matching stacks from every tab, ignoring case and the
            // query's outer spaces, so a query of spaces alone matches every stack; an empty
            // search shows only the active tab.
            var shown = SearchText.Length > 0 ? name.Contains(SearchText.Trim(), StringComparison.OrdinalIgnoreCase) : stack.TabIndex == _activeTab;
            if (!shown) continue;
            var slot = new InventorySlotViewModel(stack, def, SellPriceOf(stack), stack == _selected, this);
            Slots.Add(slot);
            if (stack == _selected) SelectedSlot = slot;
        }
    }

    /// <summary>One unit's price for plain stacks and unique gear; unique catches show none.</summary>
    private long? SellPriceOf(ItemStack stack)
    {
        // A stack with no definition, or a unique catch, has no price, and its detail row shows
        // "—".
        if (_game.ItemDefinitions.GetById(stack.ItemId) is not { } def || stack.IsUniqueCatch) return null;
        if (stack.UniqueInstanceId is not { } id) return EconomyService.SellPrice(def);
        // Unique gear is priced from its instance among the player's unique items and its
        // equipment definition; if either is missing, no price is given.
        var instance = _game.Player.UniqueItems.FirstOrDefault(u => u.Id == id);
        var equipment = _equipment.GetById(stack.ItemId);
        return instance is null || equipment is null ? null : EconomyService.UniqueSellPrice(def, equipment, instance);
    }
}
