/*
 * Runs the Gear page. Every change goes through the game's equipment service, and Refresh then
 * rebuilds the page from the player's state. Refresh first builds a signature string of everything
 * it shows, and it skips all work when that string matches the last one. The open picker is kept
 * as a slot: clicking an empty slot sets it, a successful equip or ClosePicker clears it, and
 * Refresh lists the bag stacks that fit it. Stat rows come from running the calculator four times
 * over different sets of modifiers.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Combat;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;
using Solretec.Core.Skills;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Gear page: the three gear sets, the active set's slots (a filled slot unequips, an empty one opens a
/// picker of the bag's items for it), the hover card of an equipped item and the Base/Gear/Prayer/Total stats.
/// <see cref="EquipmentService"/> does the moving; <see cref="CombatStatsCalculator"/> the stats.
/// </summary>
public sealed partial class GearViewModel : ViewModelBase
{
    private readonly GameService _game;
    private readonly EquipmentDefinitionRepository _equipment = new();
    private readonly CombatStatsCalculator _calculator = new();
    /// <summary>
    /// Null while the picker is closed; Refresh derives IsPickerOpen from it.
    /// </summary>
    private EquipmentSlot? _pickerSlot;
    /// <summary>
    /// The last signature Refresh drew. A real signature always contains "|", so the first Refresh
    /// always builds the page.
    /// </summary>
    private string _shown = "";

    public GearViewModel(GameService game)
    {
        _game = game;
        RefreshOnUpdates(_game, Refresh);
        Refresh();
    }

    public ObservableCollection<GearSetOptionViewModel> GearSets { get; } = [];
    public ObservableCollection<GearSlotViewModel> Slots { get; } = [];
    public ObservableCollection<GearPickerItemViewModel> PickerItems { get; } = [];

    [ObservableProperty] private bool _isPickerOpen;
    [ObservableProperty] private string _pickerTitle = "";
    [ObservableProperty] private bool _showInventoryFullWarning;
    [ObservableProperty] private bool _showPouchMaxWarning;
    [ObservableProperty] private IReadOnlyList<GearStatLineViewModel> _statLines = [];
    [ObservableProperty] private bool _isHoverOpen;
    [ObservableProperty] private GearHoverItemViewModel? _hoveredItem;

    /// <summary>
    /// Packed colour values by rarity; any rarity other than the five named ones gets the last
    /// value.
    /// </summary>
    internal static IBrush RarityBrush(Rarity rarity) => new ImmutableSolidColorBrush(rarity switch
    {
        Rarity.Common => 0xFFB4B0A8u,
        Rarity.Uncommon => 0xFF6FBF5Au,
        Rarity.Rare => 0xFF4F9BE0u,
        Rarity.Epic => 0xFFA568E0u,
        Rarity.Legendary => 0xFFE0A23Cu,
        _ => 0xFFE0503Cu,
    });

    [RelayCommand]
    private void ClosePicker()
    {
        // Clearing the slot is enough, because the signature then differs and Refresh sets
        // IsPickerOpen to false.
        _pickerSlot = null;
        Refresh();
    }

    public void BeginHover(GearSlotViewModel row)
    {
        HoveredItem = row.Item;
        // An empty slot sets HoveredItem to null and keeps the card closed.
        IsHoverOpen = row.Item is not null;
    }

    public void EndHover() => IsHoverOpen = false;

    internal void SwitchSet(int index)
    {
        _game.Equipment.SwitchSet(_game.Player, index);
        Refresh();
    }

    internal void ClickSlot(EquipmentSlot slot)
    {
        // Both warnings clear on every slot click, so a warning reflects only the latest action.
        ShowInventoryFullWarning = ShowPouchMaxWarning = false;
        // An empty slot opens the picker for it. A filled slot is unequipped, and a failed Unequip
        // shows the inventory-full warning.
        if (_game.Player.Equipment.Slots.GetValueOrDefault(slot) is null)
            _pickerSlot = slot;
        else
            ShowInventoryFullWarning = !_game.Equipment.Unequip(_game.Player, slot);
        Refresh();
    }

    internal void Equip(GearPickerItemViewModel item)
    {
        var player = _game.Player;
        ShowInventoryFullWarning = false;
        // The stack-cap check runs first and blocks the equip when true. A locked row also returns
        // here, and in both cases the picker stays open.
        ShowPouchMaxWarning = _game.Equipment.IsPouchAtStackCap(player, item.Stack.ItemId);
        if (!item.IsUnlocked || ShowPouchMaxWarning) return;
        // A stack with a unique instance id equips that instance; any other stack equips by item
        // id.
        var equipped = item.Stack.UniqueInstanceId is { } id
            ? _game.Equipment.EquipUnique(player, id)
            : _game.Equipment.Equip(player, item.Stack.ItemId);
        ShowInventoryFullWarning = !equipped;
        // Only a successful equip closes the picker, so after a failure the user can pick again.
        if (equipped) _pickerSlot = null;
        Refresh();
    }

    private void Refresh()
    {
        var player = _game.Player;
        var lines = StatLinesOf(player);
        var equipment = player.Equipment;
        // The signature joins the stat texts, active set, picker slot, equipped items with their
        // unique ids, bag stacks and skill levels. Only a change in these rebuilds the page; the
        // hover and warning properties are set outside it.
        var shown = string.Join(",", lines.Select(l => l.Base + l.Gear + l.Prayer + l.Total)) + "|" + equipment.ActiveSetIndex + "|" + _pickerSlot + "|" +
                    string.Join(",", equipment.Slots.Select(s => $"{s.Key}{s.Value}{equipment.UniqueSlots.GetValueOrDefault(s.Key)}")) + "|" +
                    string.Join(",", player.Inventory.Items.Select(s => $"{s.ItemId}{s.Amount}{s.UniqueInstanceId}")) + "|" +
                    string.Join(",", player.Skills.All.Select(s => s.Key + s.Value.Level));
        if (shown == _shown) return;
        _shown = shown;
        StatLines = lines;

        // The gear-set buttons are rebuilt so that each Active flag matches ActiveSetIndex.
        GearSets.Clear();
        for (var i = 0; i < equipment.Sets.Count; i++)
            GearSets.Add(new GearSetOptionViewModel(i, i == equipment.ActiveSetIndex, this));

        // The slot under the pointer is replaced, so its hover card closes.
        IsHoverOpen = false;
        // A row is added for every EquipmentSlot value, whether the slot is filled or empty.
        Slots.Clear();
        foreach (var slot in Enum.GetValues<EquipmentSlot>())
            Slots.Add(new GearSlotViewModel(slot, HoverItemOf(player, slot), this));

        PickerItems.Clear();
        IsPickerOpen = _pickerSlot is not null;
        // With no picker slot the list stays empty and the title keeps its last text.
        if (_pickerSlot is not { } pickerSlot) return;
        PickerTitle = $"Equip: {GearSlotViewModel.SlotName(pickerSlot)}";
        // Ring2 matches the definitions declared for Ring1, so the same rings are offered for both
        // ring slots.
        var declared = pickerSlot == EquipmentSlot.Ring2 ? EquipmentSlot.Ring1 : pickerSlot;
        foreach (var stack in player.Inventory.Items)
        {
            var def = _equipment.GetById(stack.ItemId);
            // Stacks with no equipment definition or a different slot are skipped; locked items
            // are still listed with IsUnlocked false.
            if (def is null || def.Slot != declared) continue;
            PickerItems.Add(new GearPickerItemViewModel(stack, _game.ItemDefinitions.GetById(stack.ItemId), def,
                EquipmentService.MeetsLevelRequirement(player, def), this));
        }
    }

    private GearHoverItemViewModel? HoverItemOf(Player player, EquipmentSlot slot)
    {
        if (player.Equipment.Slots.GetValueOrDefault(slot) is not { } itemId) return null;
        // A unique id with no matching instance in UniqueItems gives null, and the card then shows
        // no rolled bonuses.
        var unique = player.Equipment.UniqueSlots.GetValueOrDefault(slot) is { } id ? player.UniqueItems.FirstOrDefault(u => u.Id == id) : null;
        return new GearHoverItemViewModel(itemId, _game.ItemDefinitions.GetById(itemId), _equipment.GetById(itemId), unique);
    }

    /// <summary>Base is the stats with no modifiers, Gear and Prayer what their modifiers add alone, Total all modifiers.</summary>
    private List<GearStatLineViewModel> StatLinesOf(Player player)
    {
        var now = DateTime.UtcNow;
        // Without a hitpoints skill entry, the calculator is given level 1.
        var hitpoints = player.Skills.All.TryGetValue("hitpoints", out var hp) ? hp.Level : 1;
        // Each call keeps the player's base stats and only the modifiers that pass the filter, in
        // a new list, so the player's own modifier list is left as it is.
        EffectiveCombatStats With(Func<StatModifier, bool> keep) =>
            _calculator.Calculate(new CombatStats { Base = player.CombatStats.Base, Modifiers = player.CombatStats.Modifiers.Where(keep).ToList() }, hitpoints, now);
        var bases = With(_ => false);
        var gear = With(m => m.SourceType == StatModifierSource.Equipment);
        var prayer = With(m => m.SourceType == StatModifierSource.Prayer);
        var total = With(_ => true);
        // Gear and Prayer are each their own result minus the base: base attack 10 and 14 with
        // gear alone gives +4. Total applies every modifier at once, so it need not equal Base +
        // Gear + Prayer.
        return Enum.GetValues<StatType>().Select(stat => new GearStatLineViewModel(stat,
            Value(bases, stat), Value(gear, stat) - Value(bases, stat), Value(prayer, stat) - Value(bases, stat), Value(total, stat))).ToList();
    }

    /// <summary>
    /// Any stat not named here maps to MagicAttackPower.
    /// </summary>
    private static double Value(EffectiveCombatStats stats, StatType stat) => stat switch
    {
        StatType.Health => stats.Health,
        StatType.AttackPower => stats.AttackPower,
        StatType.Defense => stats.Defense,
        StatType.CritChance => stats.CritChance,
        StatType.CritDamage => stats.CritDamage,
        StatType.Speed => stats.Speed,
        StatType.RangedAttackPower => stats.RangedAttackPower,
        _ => stats.MagicAttackPower,
    };
}
