/*
 * Drives the Tools page: one slot per distinct gathering skill in the tool content and, while a
 * slot is pending, a picker of that skill's tools held in the bag. Begin sets the pending skill,
 * Equip clears it when ToolLoadoutService succeeds, and Cancel clears it; each then calls Refresh,
 * which also runs on game updates. Refresh rebuilds both collections only when a text fingerprint
 * of the loadout, the pending skill, the held tools and the skill levels changes.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Tools page: one slot per gathering skill showing the tool in <c>Player.ToolLoadout</c>; a slot opens a
/// picker of that skill's tools held in the bag, and picking one equips it through <see cref="ToolLoadoutService"/>.
/// </summary>
public sealed partial class ToolsViewModel : ViewModelBase
{
    private readonly GameService _game;
    private readonly GatheringToolDefinitionRepository _tools = new();
    private string? _pendingSkill;
    private string _shown = "";

    public ToolsViewModel(GameService game)
    {
        _game = game;
        RefreshOnUpdates(_game, Refresh);
        Refresh();
    }

    public ObservableCollection<ToolSlotViewModel> Slots { get; } = [];
    public ObservableCollection<ToolPickerItemViewModel> PickerItems { get; } = [];

    [ObservableProperty] private bool _showSwapFailure;
    [ObservableProperty] private bool _hasPendingSlot;
    [ObservableProperty] private string _selectionHeader = "";

    [RelayCommand]
    private void Cancel()
    {
        _pendingSkill = null;
        Refresh();
    }

    internal void Begin(string skillId)
    {
        _pendingSkill = skillId;
        ShowSwapFailure = false;
        Refresh();
    }

    internal void Equip(ToolPickerItemViewModel item)
    {
        // A locked pick does nothing and doesn't even clear an earlier failure flag.
        if (!item.IsUnlocked) return;
        // A failed equip keeps the picker open and shows the failure, and a successful one closes
        // it.
        ShowSwapFailure = !_game.Tools.Equip(_game.Player, item.ItemId);
        if (!ShowSwapFailure) _pendingSkill = null;
        Refresh();
    }

    private void Refresh()
    {
        var player = _game.Player;
        // Rebuilt only when what the page shows changes, so a tick doesn't reset the picker under the pointer.
        var shown = string.Join(",", player.ToolLoadout.Select(t => t.Key + t.Value)) + "|" + _pendingSkill + "|" +
                    string.Join(",", player.Inventory.Items.Where(s => _tools.GetByItemId(s.ItemId) is not null).Select(s => s.ItemId + s.Amount)) + "|" +
                    string.Join(",", player.Skills.All.Select(s => s.Key + s.Value.Level));
        if (shown == _shown) return;
        _shown = shown;

        Slots.Clear();
        // Distinct gives one slot per skill even when several tools share a skill, in the order
        // each skill first appears.
        foreach (var skillId in ContentDatabase.GatheringTools.Select(t => t.SkillId).Distinct())
        {
            var tool = player.ToolLoadout.GetValueOrDefault(skillId) is { } id ? _game.ItemDefinitions.GetById(id) : null;
            Slots.Add(new ToolSlotViewModel(skillId, tool, this));
        }

        PickerItems.Clear();
        HasPendingSlot = _pendingSkill is not null;
        // With no pending skill the picker stays empty and SelectionHeader keeps its last text.
        if (_pendingSkill is null) return;
        SelectionHeader = $"{ToolSlotViewModel.SkillName(_pendingSkill)} tool";
        // Lists only tools whose bag quantity is above zero. The lock state comes from the level
        // check, and Equip ignores locked picks.
        foreach (var tool in _tools.GetBySkill(_pendingSkill).Where(t => _game.Inventory.GetQuantity(player, t.ItemId) > 0))
            PickerItems.Add(new ToolPickerItemViewModel(tool, _game.ItemDefinitions.GetById(tool.ItemId),
                ToolLoadoutService.MeetsLevelRequirement(player, tool), this));
    }
}
