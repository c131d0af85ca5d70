using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>One tool held in the bag, offered in a Tools slot's picker; locked while the skill level is too low.</summary>
public sealed partial class ToolPickerItemViewModel(GatheringToolDef tool, ItemDef? item, bool isUnlocked, ToolsViewModel page)
{
    public string ItemId => tool.ItemId;
    public string Name { get; } = item?.DisplayName ?? tool.ItemId;
    public bool IsUnlocked { get; } = isUnlocked;
    public string LockTooltip { get; } = $"Requires {ToolSlotViewModel.SkillName(tool.SkillId)} {tool.RequiredLevel}";
    public string LockLabel { get; } = $"Lv {tool.RequiredLevel}";
    public string TierLabel { get; } = $"+{tool.SpeedBonus * 100:0}% speed";
    public IBrush? AccentBrush { get; } = item is null ? null : GearViewModel.RarityBrush(item.Rarity);
    public IImage? Icon => null;
    public bool HasIcon => false;
    public bool HasNoIcon => true;

    [RelayCommand]
    private void Equip() => page.Equip(this);
}
