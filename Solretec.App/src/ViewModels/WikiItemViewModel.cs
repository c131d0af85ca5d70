/*
 * Builds a wiki tile for any entry, and for an item also its full page. The three-argument
 * constructor sets only the tile fields. The item constructor chains to it, then searches the
 * content tables and the activity definitions it is given for this item's id: herbs, equipment,
 * consumables, potions, pouches, fishing areas, recipes, enemies, thieving targets and spells.
 * After that, every field stays fixed. Properties the item constructor does not set keep their
 * empty defaults. Each Has flag turns on only when its field holds something.
 */
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.Skills;

namespace Solretec.App.ViewModels;

/// <summary>
/// A gallery tile (<see cref="DisplayTitle"/>, <see cref="AccentBrush"/>) that opens <see cref="Target"/>; for an item
/// the tile is also the item's page, filled from the item's definitions in <see cref="ContentDatabase"/>.
/// </summary>
public sealed class WikiItemViewModel
{
    /// <summary>
    /// RarityBrush indexes this array by the rarity's integer value. The order must therefore
    /// follow the Rarity enum, and the enum's values must run from zero to at most five.
    /// </summary>
    private static readonly IBrush[] RarityBrushes =
    [
        new ImmutableSolidColorBrush(0xFFB8B0A8), new ImmutableSolidColorBrush(0xFF5E9B4C), new ImmutableSolidColorBrush(0xFF4A8FD8),
        new ImmutableSolidColorBrush(0xFFA65ED8), new ImmutableSolidColorBrush(0xFFE0B15C), new ImmutableSolidColorBrush(0xFFD8543F),
    ];

    /// <summary>A tile for an enemy, area, thieving target or spell.</summary>
    public WikiItemViewModel(string title, Rarity rarity, object target)
    {
        DisplayTitle = title;
        // Non-item tiles reuse the title as their name.
        Name = title;
        Rarity = rarity;
        Target = target;
    }

    /// <summary>An item's tile and page.</summary>
    public WikiItemViewModel(ItemDef item, IReadOnlyCollection<Solretec.Core.Activities.IActivityDefinition> activities)
        : this(item.DisplayName, item.Rarity, item)
    {
        FlavorText = item.Tooltip;
        Description = item.Description;
        Location = item.Location ?? "";
        // The buy price is formatted with group separators, so 12500 shows as "12,500" in an
        // English culture.
        ShopPrice = Solretec.Core.Services.EconomyService.BuyPrice(item).ToString("N0");

        // Uses the required level of the first herb whose loot table yields this item. When no
        // herb yields it, the value is null and the line is hidden.
        FarmingLevel = ContentDatabase.FarmingHerbs.FirstOrDefault(h => h.LootTable.Any(d => d.ItemId == item.Id))?.RequiredLevel;
        var equipment = ContentDatabase.EquipmentDefs.FirstOrDefault(e => e.ItemId == item.Id);
        // Shows only the first gated skill of the first matching equipment entry. An entry with no
        // gated skills leaves the requirement empty.
        if (equipment?.GatedSkillIds is [var skill, ..])
        {
            RequiredSkillName = WikiViewModel.Title(skill);
            RequiredSkillLevel = equipment.RequiredLevel;
        }
        // The value is zero when no consumable matches, which hides the heal line.
        HealAmount = ContentDatabase.Consumables.FirstOrDefault(c => c.ItemId == item.Id)?.HealAmount ?? 0;
        StatBonuses = equipment?.StatBonuses.Select(WikiViewModel.Bonus).ToList() ?? [];
        var potion = ContentDatabase.PotionEffects.FirstOrDefault(p => p.ItemId == item.Id);
        PotionEffects = potion?.Boosts.Select(WikiViewModel.Bonus).ToList() ?? [];
        // Shows whole minutes, using the 0 format. The text is empty when no potion entry matches
        // this item.
        PotionDuration = potion is null ? "" : $"{potion.Duration.TotalMinutes:0} min";
        // Adds one line per pouch for this item. For example, skill "fishing", bonus 0.1 and 50
        // charges read "Fishing XP" and "+10% (50 charges)".
        PouchEffects = ContentDatabase.Pouches.Where(p => p.ItemId == item.Id)
            .Select(p => new WikiStatBonusViewModel($"{WikiViewModel.Title(p.SkillId)} XP", $"+{p.XpBonus:0%} ({p.MaxCharges} charges)")).ToList();
        // Names only the first fishing area that has a fish whose loot yields the item.
        var fishingArea = ContentDatabase.FishingAreas.FirstOrDefault(a => a.Fish.Any(f => f.LootTable.Any(d => d.ItemId == item.Id)));
        if (fishingArea is not null)
        {
            FishingAreaName = fishingArea.DisplayName;
            var b = fishingArea.Bonus;
            // Lists only the positive bonuses. The nulls from the others are dropped by
            // OfType<string>, so an area with only a 0.1 speed bonus reads "+10% speed".
            FishingAreaBonus = string.Join(", ", new[]
            {
                b.SpeedBonus > 0 ? $"+{b.SpeedBonus:0%} speed" : null,
                b.OutputChanceBonus > 0 ? $"+{b.OutputChanceBonus:0%} output" : null,
                b.XpBonus > 0 ? $"+{b.XpBonus:0%} XP" : null,
                b.UniqueChanceBonus > 0 ? $"+{b.UniqueChanceBonus:0%} unique catch" : null,
            }.OfType<string>());
        }

        // Recipes: what makes this item (its ingredients) and what it goes into.
        var recipe = activities.FirstOrDefault(a => a.Inputs.Count > 0 && a.Outputs.Any(o => o.ItemId == item.Id));
        // Ingredients come from the first activity that consumes inputs and outputs this item.
        // Activities without inputs are not treated as recipes, and further recipes for the same
        // item are not shown.
        Ingredients = recipe is null ? [] : WikiViewModel.Ingredients(recipe.Inputs.Select(i => (i.ItemId, i.Amount)));
        // Links to every output of each activity that consumes this item, so an activity with two
        // outputs gives two links. Outputs without an item definition, and the item itself, are
        // skipped. Every spell whose rune cost includes the item is appended after them.
        UsedIn =
        [
            .. activities.Where(a => a.Inputs.Any(i => i.ItemId == item.Id))
                .SelectMany(a => a.Outputs.Select(o => (a, o.ItemId)))
                .Select(x => (x.a, def: ContentDatabase.Items.FirstOrDefault(i => i.Id == x.ItemId)))
                .Where(x => x.def is not null && x.def.Id != item.Id)
                .Select(x => new WikiLinkViewModel(x.def!.DisplayName, WikiViewModel.Title(x.a.SkillId), "Item", x.def)),
            .. ContentDatabase.Spells.Where(s => s.RuneCost.Any(r => r.ItemId == item.Id))
                .Select(s => new WikiLinkViewModel(s.DisplayName ?? s.Id, "Magic", "Spell", s)),
        ];
        // Checks both the guaranteed drops and the loot table of each enemy. A thieving target's
        // loot table may be null, and the == true comparison makes such a target count as a
        // non-match.
        ObtainedFrom =
        [
            .. ContentDatabase.Enemies.Where(e => e.AlwaysDrops.Concat(e.LootTable).Any(d => d.ItemId == item.Id))
                .Select(e => new WikiLinkViewModel(e.DisplayName, "Enemies", "Enemy", e)),
            .. ContentDatabase.ThievingTargets.Where(t => t.LootTable?.Any(d => d.ItemId == item.Id) == true)
                .Select(t => new WikiLinkViewModel(t.DisplayName, "Thieving", "Thieving target", t)),
        ];
    }

    public object Target { get; }
    public Rarity Rarity { get; }

    // Gallery tile
    public string DisplayTitle { get; }
    public IImage? ImageSource => null;
    /// <summary>
    /// The tile accent and the page's rarity colour are the same brush.
    /// </summary>
    public IBrush AccentBrush => RarityBrush;

    // Item page
    public string Name { get; }
    public IImage? Icon => null;
    public IBrush RarityBrush => RarityBrushes[(int)Rarity];
    /// <summary>
    /// Uses the same colour as the rarity brush at 12% opacity and builds a new brush on each read.
    /// The cast holds because every entry in RarityBrushes is a solid colour brush.
    /// </summary>
    public IBrush RarityBackgroundBrush => new ImmutableSolidColorBrush(((ISolidColorBrush)RarityBrush).Color, 0.12);
    /// <summary>
    /// Shows the upper-cased enum name, so Common shows as "COMMON".
    /// </summary>
    public string RarityLabel => Rarity.ToString().ToUpperInvariant();
    public string FlavorText { get; } = "";
    public string Description { get; } = "";
    public bool HasDescription => Description.Length > 0;

    public int? FarmingLevel { get; }
    public bool HasFarmingLevel => FarmingLevel is not null;
    public string RequiredSkillName { get; } = "";
    public int RequiredSkillLevel { get; }
    public bool HasSkillRequirement => RequiredSkillName.Length > 0;
    public int HealAmount { get; }
    public bool HasHealAmount => HealAmount > 0;
    public string ShopPrice { get; } = "";
    public bool HasShopPrice => ShopPrice.Length > 0;

    public IReadOnlyList<WikiStatBonusViewModel> StatBonuses { get; } = [];
    public bool HasStatBonuses => StatBonuses.Count > 0;
    public IReadOnlyList<WikiStatBonusViewModel> PotionEffects { get; } = [];
    public string PotionDuration { get; } = "";
    public bool HasPotionEffect => PotionEffects.Count > 0;
    public IReadOnlyList<WikiStatBonusViewModel> PouchEffects { get; } = [];
    public bool HasPouchEffect => PouchEffects.Count > 0;
    public IReadOnlyList<WikiStatBonusViewModel> CoatingEffects { get; } = [];
    public bool HasCoatingEffect => CoatingEffects.Count > 0;
    public IReadOnlyList<WikiStatBonusViewModel> UniqueCatchBonuses { get; } = [];
    public string UniqueCatchNote => "";
    public bool HasUniqueCatch => UniqueCatchBonuses.Count > 0;

    public IReadOnlyList<WikiProficiencyBlockViewModel> ProficiencyBlocks { get; } = [];
    public bool HasProficiencyBlocks => ProficiencyBlocks.Count > 0;
    public string FishingAreaName { get; } = "";
    public string FishingAreaBonus { get; } = "";
    public bool HasFishingArea => FishingAreaName.Length > 0;

    public string Location { get; } = "";
    public bool HasLocation => Location.Length > 0;
    public IReadOnlyList<IngredientViewModel> Ingredients { get; } = [];
    public bool HasIngredients => Ingredients.Count > 0;
    public IReadOnlyList<WikiLinkViewModel> ObtainedFrom { get; } = [];
    public bool HasObtainedFrom => ObtainedFrom.Count > 0;
    public IReadOnlyList<WikiLinkViewModel> UsedIn { get; } = [];
    public bool HasUsedIn => UsedIn.Count > 0;
}
