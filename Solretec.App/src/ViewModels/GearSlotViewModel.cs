/*
 * Describes one slot of the active set on the Gear page, holding the hover card built for its
 * item, or null when the slot is empty. A click goes to the page, which unequips the item or opens
 * the picker.
 */
using System.Windows.Input;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One equipment slot of the active gear set; clicking unequips its item, or opens the picker when empty.</summary>
public sealed class GearSlotViewModel(EquipmentSlot slot, GearHoverItemViewModel? item, GearViewModel page)
{
    public EquipmentSlot Slot => slot;
    public GearHoverItemViewModel? Item => item;
    public ICommand Command { get; } = new RelayCommand(() => page.ClickSlot(slot));
    public string Caption { get; } = SlotName(slot);
    /// <summary>
    /// An empty slot's tooltip names the slot, for example "Ring 1: empty".
    /// </summary>
    public object Tooltip => item?.Name ?? $"{Caption}: empty";
    public IBrush? BorderBrush => item?.RarityBrush;
    public bool IsBusy => false;
    public IImage? Icon => null;
    public bool HasIcon => false;
    public string DisplayChar => item?.Glyph ?? "";
    public bool ShowDisplayChar => item is not null;
    public bool HasAbortKeyHint => false;
    public string AbortKeyHint => "";
    public bool HasKeyHint => false;
    public string KeyHint => "";

    /// <summary>
    /// Only the two ring slots get a space added; every other slot shows its enum name unchanged.
    /// </summary>
    internal static string SlotName(EquipmentSlot slot) => slot switch
    {
        EquipmentSlot.Ring1 => "Ring 1",
        EquipmentSlot.Ring2 => "Ring 2",
        _ => slot.ToString(),
    };
}
