/*
 * Backs the Combat page by building the enemy cards, skill bars, style chips, prayers and spells
 * once, then rewriting their state from the player on each Refresh. Loadout actions change the
 * Player or a game service, then go through Changed, which records the loadout before refreshing.
 * The prayer toggle is the exception and refreshes directly. The food, potion, preset and overflow
 * lists are rebuilt only when a key joined from their contents differs from the last one built, so
 * their child view models survive ticks that change nothing.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Combat page: the combat skills, the combat style, the style group's loadout (prayers, spell, auto-eat,
/// auto-potion and, from Auto-Eat tier 3, the presets), the loot waiting in the overflow, the current enemy and its
/// intent, and a card for every enemy of every area. The fight itself runs in the engine's CombatSystem as
/// GameService ticks. Each loadout change is recorded for the style group (CombatStyleLoadoutService), which
/// SetCombatStyle restores when the player comes back to that group.
/// </summary>
public sealed partial class CombatViewModel : ViewModelBase
{
    /// <summary>
    /// One XP table shared by every instance; Refresh reads each skill's bounds for the current and
    /// next level from it.
    /// </summary>
    private static readonly XpTableRepository XpTable = new();

    private readonly GameService _game;
    /// <summary>
    /// Key of the last food, potion and preset lists built; null at start, so the first Refresh
    /// always builds them.
    /// </summary>
    private string? _loadoutShown;
    /// <summary>
    /// Null at start, so even an empty overflow gets its first build, since the empty join is not
    /// null.
    /// </summary>
    private string? _overflowShown;

    public CombatViewModel(GameService game)
    {
        _game = game;
        // An enemy repeated in one area's spawn table gets one card, while an enemy spawning in
        // two areas gets one per area; ids with no definition are dropped.
        EnemyCards = new(ContentDatabase.Areas.SelectMany(area => area.SpawnTable
            .Select(s => s.MobId).Distinct()
            .Select(id => game.EnemyDefinitions.GetById(id))
            .OfType<EnemyDef>()
            .Select(enemy => new CombatEnemyCardViewModel(game, area, enemy))));
        SkillBars = [.. new[] { "attack", "strength", "defence", "ranged", "magic", "hitpoints" }.Select(id => new CombatSkillBarViewModel(id))];
        StyleOptions = [.. Enum.GetValues<PlayerCombatStyle>().Select(style => new CombatStyleOptionViewModel(style, StyleLabel(style), SelectStyle))];
        Prayers = [.. ContentDatabase.Prayers.Select(prayer => new PrayerToggleCardViewModel(prayer, TogglePrayer))];
        Spells = [.. ContentDatabase.Spells.Select(spell => new SpellOptionViewModel(spell, RuneText(spell), SelectSpell))];
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    private Player Player => _game.Player;

    [ObservableProperty] private string _enemyName = "";
    [ObservableProperty] private string _enemyIntent = "";
    [ObservableProperty] private CombatEnemyCardViewModel? _selectedCard;

    public ObservableCollection<CombatEnemyCardViewModel> EnemyCards { get; }
    public IReadOnlyList<CombatSkillBarViewModel> SkillBars { get; }
    public IReadOnlyList<CombatStyleOptionViewModel> StyleOptions { get; }
    public IReadOnlyList<PrayerToggleCardViewModel> Prayers { get; }
    public IReadOnlyList<SpellOptionViewModel> Spells { get; }

    [ObservableProperty] private bool _isLoadoutOpen;
    [ObservableProperty] private bool _isPresetsOpen;
    [ObservableProperty] private string _loadoutName = "";
    [ObservableProperty] private bool _isMagicStyle;

    [ObservableProperty] private bool _isAutoEatLocked;
    [ObservableProperty] private string _autoEatTierText = "";
    [ObservableProperty] private bool _isAutoEatOn;
    [ObservableProperty] private string _autoEatToggleLabel = "";
    [ObservableProperty] private string _autoEatThresholdText = "";
    [ObservableProperty] private bool _showFoodPicker;
    [ObservableProperty] private bool _usesPresets;
    [ObservableProperty] private bool _isAutoPotionOn;
    [ObservableProperty] private string _autoPotionToggleLabel = "";

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasFoods))]
    private IReadOnlyList<CombatLoadoutItemViewModel> _foods = [];
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasPotions))]
    private IReadOnlyList<CombatLoadoutItemViewModel> _potions = [];
    [ObservableProperty] private IReadOnlyList<CombatLoadoutItemViewModel> _presetItems = [];
    [ObservableProperty] private IReadOnlyList<AutoEatPresetOptionViewModel> _presets = [];
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasOverflow))]
    private IReadOnlyList<CombatOverflowItemViewModel> _overflowItems = [];

    public bool HasFoods => Foods.Count > 0;
    public bool HasPotions => Potions.Count > 0;
    public bool HasOverflow => OverflowItems.Count > 0;

    /// <summary>Auto-eat eats below this share of the maximum health (a preset's item may set its own).</summary>
    public double AutoEatThreshold
    {
        get => Player.AutoEat.ThresholdPercent;
        set
        {
            // The value goes straight into the player's settings; Changed records it, and Refresh
            // raises the change for this property.
            Player.AutoEat.ThresholdPercent = value;
            Changed();
        }
    }

    [RelayCommand]
    private void ToggleLoadoutPanel() => IsLoadoutOpen = !IsLoadoutOpen;

    [RelayCommand]
    private void TogglePresetsPanel() => IsPresetsOpen = !IsPresetsOpen;

    [RelayCommand]
    private void ToggleAutoEat()
    {
        Player.AutoEat.Enabled = !Player.AutoEat.Enabled;
        Changed();
    }

    [RelayCommand]
    private void ToggleAutoPotion()
    {
        Player.AutoPotion.Enabled = !Player.AutoPotion.Enabled;
        Changed();
    }

    [RelayCommand]
    private void AddPreset()
    {
        var preset = new AutoEatPreset { Name = $"Preset {Player.AutoEat.Presets.Count + 1}" };
        Player.AutoEat.Presets.Add(preset);
        SelectPreset(preset);
    }

    private void SelectPreset(AutoEatPreset preset)
    {
        Player.AutoEat.ActivePresetId = preset.Id;
        Changed();
    }

    private void DeletePreset(AutoEatPreset preset)
    {
        Player.AutoEat.Presets.Remove(preset);
        // Deleting the active preset hands the role to the first one left, or to null when none
        // remain.
        if (Player.AutoEat.ActivePresetId == preset.Id)
            Player.AutoEat.ActivePresetId = Player.AutoEat.Presets.FirstOrDefault()?.Id;
        Changed();
    }

    private void SelectStyle(PlayerCombatStyle style)
    {
        _game.Combat.SetCombatStyle(Player, style);
        // Recorded after SetCombatStyle, so the record reflects the state after the switch.
        Changed();
    }

    private void SelectSpell(SpellDef spell)
    {
        _game.Combat.SetSelectedSpell(Player, spell.Id);
        Changed();
    }

    private void TogglePrayer(PrayerToggleCardViewModel card)
    {
        // A true result from ToggleDesiredPrayer activates the prayer now, a false one deactivates
        // it.
        if (_game.Loadouts.ToggleDesiredPrayer(Player, card.Definition.Id))
            _game.Prayer.ActivatePrayer(Player, card.Definition.Id);
        else
            _game.Prayer.DeactivatePrayer(Player, card.Definition.Id);
        Refresh();
    }

    private void Changed()
    {
        _game.Loadouts.RecordCurrentState(Player);
        Refresh();
    }

    private void Refresh()
    {
        var combat = Player.Combat;
        // The enemy is looked up only while in combat with a current enemy id; otherwise the
        // header shows the idle text.
        var enemy = combat.IsInCombat && combat.CurrentEnemyId is { } id ? _game.EnemyDefinitions.GetById(id) : null;
        EnemyName = enemy?.DisplayName ?? "Choose your opponent";
        // Respawning wins over the HP text; otherwise an enemy at 7 of 20 HP reads "... attack ·
        // 7/20 HP".
        EnemyIntent = enemy is null ? "Idle"
            : combat.EnemyRespawnAt is not null ? "Respawning"
            : $"{enemy.AttackStyle.ToGroup()} attack · {combat.CurrentEnemyHp}/{enemy.MaxHp} HP";
        foreach (var card in EnemyCards)
            card.Refresh();

        foreach (var bar in SkillBars)
        {
            // A skill missing from the player counts as 0 XP and, through Level, level 1.
            var xp = Player.Skills.All.GetValueOrDefault(bar.SkillId)?.Experience ?? 0;
            bar.Level = Level(bar.SkillId);
            var from = XpTable.GetRequiredXp(bar.SkillId, bar.Level);
            var to = XpTable.GetRequiredXp(bar.SkillId, bar.Level + 1);
            // long.MaxValue as the next requirement means no next level, so the bar is full;
            // otherwise from 100, to 200 and 150 held gives 0.5, clamped into 0 to 1.
            bar.XpFraction = to == long.MaxValue ? 1 : Math.Clamp((double)(xp - from) / (to - from), 0, 1);
        }

        var style = combat.SelectedStyle;
        foreach (var option in StyleOptions)
            option.IsSelected = option.Style == style;
        LoadoutName = $"{style.ToGroup()} loadout";
        IsMagicStyle = style == PlayerCombatStyle.Magic;

        var combatLevel = CombatLevelCalculator.Calculate(Player);
        // Desired prayers come from the stored loadout of the current style group, or none if that
        // group has no loadout.
        var desired = Player.CombatStyleLoadouts.GetValueOrDefault(style.ToGroup())?.PrayerIds ?? [];
        foreach (var prayer in Prayers)
        {
            prayer.IsActive = Player.Prayer.ActivePrayerIds.Contains(prayer.Definition.Id);
            prayer.IsDesired = desired.Contains(prayer.Definition.Id);
            // Prayers lock against the calculated combat level.
            prayer.IsLocked = combatLevel < prayer.Definition.RequiredLevel;
        }

        foreach (var spell in Spells)
        {
            spell.IsActive = combat.SelectedSpellId == spell.Definition.Id;
            spell.IsLocked = Level("magic") < spell.Definition.RequiredLevel;
            // A spell with no rune cost is castable whenever it is unlocked, since All over an
            // empty list is true.
            spell.CanCast = !spell.IsLocked && spell.Definition.RuneCost.All(c => _game.Inventory.HasAtLeast(Player, c.ItemId, c.Quantity));
        }

        var autoEat = Player.AutoEat;
        // Tier 0 locks auto-eat, tiers 1 and 2 show the food picker, and from tier 3 presets
        // replace it.
        IsAutoEatLocked = autoEat.OwnedTier < 1;
        AutoEatTierText = $"Tier {autoEat.OwnedTier}";
        IsAutoEatOn = autoEat.Enabled;
        AutoEatToggleLabel = autoEat.Enabled ? "On" : "Off";
        // Raised by hand because AutoEatThreshold reads the player directly and has no generated
        // notification.
        OnPropertyChanged(nameof(AutoEatThreshold));
        AutoEatThresholdText = $"{autoEat.ThresholdPercent:0}%";
        UsesPresets = autoEat.OwnedTier >= 3;
        ShowFoodPicker = !IsAutoEatLocked && !UsesPresets;
        IsAutoPotionOn = Player.AutoPotion.Enabled;
        AutoPotionToggleLabel = Player.AutoPotion.Enabled ? "On" : "Off";
        RefreshLoadoutItems();

        // Rebuilt only when the overflow changes, so a chip isn't replaced under the pointer every tick.
        var overflow = string.Join(";", Player.CombatOverflow.Select(s => $"{s.ItemId}:{s.Amount}"));
        // The key lists each stack as id:amount joined by ';', so any amount change rebuilds; each
        // chip gets Refresh to call after a claim.
        if (overflow != _overflowShown)
        {
            _overflowShown = overflow;
            OverflowItems = [.. Player.CombatOverflow.Select(s => new CombatOverflowItemViewModel(_game, s.ItemId, s.Amount, Refresh))];
        }
    }

    /// <summary>
    /// The foods and potions held (or starred), the presets and the active preset's eat order. Below tier 3 the stars
    /// fill auto-eat's and auto-potion's own lists, from tier 3 the active preset's (the one AutoEatSystem uses).
    /// Rebuilt only when one of them changes, so a preset's name box keeps its focus while it is typed in.
    /// </summary>
    private void RefreshLoadoutItems()
    {
        var autoEat = Player.AutoEat;
        // From tier 3 the preset whose id is active, falling back to the first preset, or null if
        // there are none; below tier 3 no preset.
        var preset = UsesPresets ? autoEat.Presets.FirstOrDefault(p => p.Id == autoEat.ActivePresetId) ?? autoEat.Presets.FirstOrDefault() : null;
        // Without a preset, tier 3 and up get a new empty list; below tier 3 the player's own
        // auto-eat and auto-potion lists are used.
        var eat = UsesPresets ? preset?.ItemIds ?? [] : autoEat.SelectedItemIds;
        var drink = UsesPresets ? preset?.PotionItemIds ?? [] : Player.AutoPotion.SelectedItemIds;
        // Foods are consumables that heal; both lists keep only items that are starred or held.
        var foods = ContentDatabase.Consumables.Where(c => c.HealAmount > 0).Select(c => c.ItemId).Where(id => Offered(id, eat)).ToList();
        var potions = ContentDatabase.PotionEffects.Select(p => p.ItemId).Where(id => Offered(id, drink)).ToList();
        // The identity hashes of eat and drink are in the key because the items hold those list
        // objects, so switching to another list with equal contents still rebuilds.
        var shown = string.Join("|", RuntimeHelpers.GetHashCode(eat), RuntimeHelpers.GetHashCode(drink), string.Join(",", eat), string.Join(",", drink),
            string.Join(",", foods), string.Join(",", potions), preset?.Id, string.Join(",", autoEat.Presets.Select(p => p.Id)));
        if (shown == _loadoutShown) return;
        _loadoutShown = shown;

        // Each item changes eat or drink in place and calls Changed; a food can only be starred
        // for auto-eat, a potion only for auto-potion.
        CombatLoadoutItemViewModel Item(string itemId, bool food) => new(
            itemId, _game.ItemDefinitions.GetById(itemId)?.DisplayName ?? itemId, food, !food, eat, drink, Changed);
        Foods = [.. foods.Select(itemId => Item(itemId, true))];
        Potions = [.. potions.Select(itemId => Item(itemId, false))];
        PresetItems = [.. (preset?.ItemIds ?? []).Select(itemId => Item(itemId, true))];
        // Delete is offered only while more than one preset exists.
        Presets = [.. autoEat.Presets.Select(p => new AutoEatPresetOptionViewModel(p, p == preset, autoEat.Presets.Count > 1, SelectPreset, DeletePreset))];
    }

    /// <summary>
    /// A starred item stays offered at zero held, so it can still be unstarred.
    /// </summary>
    private bool Offered(string itemId, List<string> starred) => starred.Contains(itemId) || _game.Inventory.GetQuantity(Player, itemId) > 0;

    private int Level(string skillId) => Player.Skills.All.GetValueOrDefault(skillId)?.Level ?? 1;

    /// <summary>
    /// A cost of 2 of one item and 1 of another reads "2 X + 1 Y", with display names or ids.
    /// </summary>
    private string RuneText(SpellDef spell)
        => string.Join(" + ", spell.RuneCost.Select(c => $"{c.Quantity} {_game.ItemDefinitions.GetById(c.ItemId)?.DisplayName ?? c.ItemId}"));

    private static string StyleLabel(PlayerCombatStyle style) => style switch
    {
        PlayerCombatStyle.OffensiveMelee => "Offensive",
        PlayerCombatStyle.StrengthMelee => "Strength",
        PlayerCombatStyle.DefensiveMelee => "Defensive",
        _ => style.ToString(),
    };
}
