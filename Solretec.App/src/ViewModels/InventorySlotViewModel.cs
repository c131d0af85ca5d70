/*
 * Wraps one bag stack for display: the name, glyph, quantity and rarity are taken from the stack
 * and its optional item definition, and the detail rows and the one sell action are built with the
 * slot for when it is chosen. Choosing the slot hands it back to the owning page, which rebuilds
 * all slots.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One bag stack on the Inventory page: its slot, its hover card and, when chosen, its detail rows and sale.</summary>
public sealed partial class InventorySlotViewModel(ItemStack stack, ItemDef? item, long? sellPrice, bool isSelected, InventoryViewModel page)
{
    public ItemStack Stack => stack;
    public string Name { get; } = item?.DisplayName ?? stack.ItemId;
    /// <summary>
    /// The first character of the display name, or of the item id when the stack has no definition.
    /// </summary>
    public string Glyph => Name[..1];
    public string QuantityText => stack.Amount.ToString("N0");
    public IBrush? RarityBrush { get; } = item is null ? null : GearViewModel.RarityBrush(item.Rarity);
    public string RarityLabel { get; } = item?.Rarity.ToString() ?? "";
    public string Tooltip => Name;
    public bool IsLocked => stack.Locked;
    public bool IsSelected => isSelected;

    public IReadOnlyList<InventoryDetailRowViewModel> DetailRows { get; } =
    [
        new("Quantity", stack.Amount.ToString("N0")),
        new("Rarity", item?.Rarity.ToString() ?? ""),
        new("Category", item?.Category.ToString() ?? ""),
        new("Sells for", sellPrice is { } price ? $"{price:N0} gold each" : "—"),
    ];

    public IReadOnlyList<InventorySellActionViewModel> SellActions { get; } =
        [new InventorySellActionViewModel($"Sell {stack.Amount:N0}", item is not null && !stack.Locked, stack.Amount)];

    public string Description => item?.Description ?? "";

    [RelayCommand]
    private void Select() => page.Select(this);
}
