/*
 * Wraps one bag stack offered by the Gear page's slot picker. The page decides which stacks fit
 * the slot and whether each one is unlocked, and equipping goes back through the page.
 */
using System.Windows.Input;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>A bag stack that fits the slot the Gear picker is open for; locked rows say which level they need.</summary>
public sealed partial class GearPickerItemViewModel(ItemStack stack, ItemDef? item, EquipmentDef def, bool isUnlocked, GearViewModel page)
{
    public ItemStack Stack => stack;
    public bool IsUnlocked { get; } = isUnlocked;
    public ICommand Command => EquipCommand;
    public string LockReason { get; } = $"Requires {EquipmentService.RequiredSkillLabel(def)} {def.RequiredLevel}";
    public IBrush? AccentBrush { get; } = item is null ? null : GearViewModel.RarityBrush(item.Rarity);
    public IImage? Icon => null;
    public bool HasIcon => false;
    public bool ShowPlaceholderIcon => true;
    /// <summary>
    /// A stack tied to a unique instance gets a ✦ after its name, and an item with no definition
    /// falls back to its id.
    /// </summary>
    public string Title { get; } = (item?.DisplayName ?? stack.ItemId) + (stack.UniqueInstanceId is null ? "" : " ✦");
    public string Shortcut => "";

    [RelayCommand]
    private void Equip() => page.Equip(this);
}
