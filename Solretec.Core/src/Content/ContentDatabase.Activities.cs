/*
 * Declares the read-only definitions for gathering sources and crafting recipes: mining,
 * woodcutting, farming, fishing and thieving sources, plus the recipe lists for smelting,
 * firemaking, prayer, smithing, fletching, runecrafting, cooking, alchemy, crafting and tailoring.
 * Entries connect only through string ids. An output or loot id names an entry in
 * ContentDatabase.Items, and an ingredient id names an item that another list here or an enemy
 * drop produces. For example, copper_vein yields copper_ore, copper_bar lists copper_ore, and the
 * copper smithing tab and pine_arrow list copper_bar. Each activity entry repeats its skill as a
 * lowercase string, the same strings GatheringTools and SkillTreeNodes use.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.Skills;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    /// <summary>
    /// Each vein yields one item with 1.0 in its second slot and 1 in both remaining numbers.
    /// copper_ore and iron_ore feed SmeltingRecipes, and rune_essence feeds both runecrafting
    /// recipes.
    /// </summary>
    public static IReadOnlyList<MiningNodeDef> MiningNodes { get; } =
    [
        new("copper_vein", "mining", "Copper Vein", 1, 8, 3.0, Rarity.Common, [new("copper_ore", 1.0, 1, 1)]),
        new("essence_vein", "mining", "Essence Vein", 1, 5, 2.5, Rarity.Common, [new("rune_essence", 1.0, 1, 1)]),
        new("iron_vein", "mining", "Iron Vein", 15, 20, 4.0, Rarity.Uncommon, [new("iron_ore", 1.0, 1, 1)]),
    ];

    /// <summary>
    /// The two log ids produced here are reused as the ids of the FiremakingLogs entries and as
    /// ingredients in fletching and in the Staves crafting group, so a change to a log id reaches
    /// all of those places.
    /// </summary>
    public static IReadOnlyList<WoodcuttingTreeDef> WoodcuttingTrees { get; } =
    [
        new("pine_tree", "woodcutting", "Pine Tree", 1, 10, 3.0, Rarity.Common, [new("pine_logs", 1.0, 1, 1)]),
        new("ashwood_tree", "woodcutting", "Ashwood Tree", 15, 25, 4.0, Rarity.Uncommon, [new("ashwood_logs", 1.0, 1, 1)]),
    ];

    /// <summary>
    /// Unlike the other gathering lists, the sixth argument here is an integer such as 120 rather
    /// than a double such as 3.0. Every output has 2 to 4 or 2 to 3 in its last two numbers. The
    /// coop, den and pit outputs are the items that ContentDatabase.Items describes as hunting
    /// bait.
    /// </summary>
    public static IReadOnlyList<FarmingHerbDef> FarmingHerbs { get; } =
    [
        new("sunleaf", "farming", "Sunleaf", 1, 20, 120, Rarity.Common, [new("sunleaf_herb", 1.0, 2, 4)]),
        new("emberroost_coop", "farming", "Emberroost Coop", 15, 40, 300, Rarity.Common, [new("emberroost_chicken", 1.0, 2, 3)]),
        new("duskroot", "farming", "Duskroot", 20, 50, 240, Rarity.Uncommon, [new("duskroot_herb", 1.0, 2, 4)]),
        new("thornback_den", "farming", "Thornback Den", 50, 120, 600, Rarity.Uncommon, [new("thornback_wolf_haunch", 1.0, 2, 3)]),
        new("venomfang_pit", "farming", "Venomfang Pit", 90, 300, 900, Rarity.Rare, [new("venomfang_serpent_steak", 1.0, 2, 3)]),
    ];

    /// <summary>
    /// Recipe ids equal the bar item ids they produce, and each recipe lists the ore of the
    /// matching metal with the number 2.
    /// </summary>
    public static IReadOnlyList<SmeltingRecipeDef> SmeltingRecipes { get; } =
    [
        new("copper_bar", "smithing", "Copper Bar", 1, 6, 3.0, Rarity.Common, [new("copper_ore", 2)]),
        new("iron_bar", "smithing", "Iron Bar", 15, 15, 4.0, Rarity.Uncommon, [new("iron_ore", 2)]),
    ];

    /// <summary>
    /// Entries reuse the woodcutting output ids as their own ids. They pass an empty list where
    /// other definitions pass outputs, and they end with one more integer: 60 for pine and 120 for
    /// ashwood.
    /// </summary>
    public static IReadOnlyList<FiremakingLogDef> FiremakingLogs { get; } =
    [
        new("pine_logs", "firemaking", "Pine Logs", 1, 12, 3.0, Rarity.Common, [], 60),
        new("ashwood_logs", "firemaking", "Ashwood Logs", 15, 30, 4.0, Rarity.Uncommon, [], 120),
    ];

    /// <summary>
    /// Ids match the bones and wyrm_bones items that enemies always drop; these entries take no
    /// output or ingredient list.
    /// </summary>
    public static IReadOnlyList<PrayerBoneDef> PrayerBones { get; } =
    [
        new("bones", "prayer", "Bones", 1, 5, 1.5, Rarity.Common),
        new("wyrm_bones", "prayer", "Wyrm Bones", 30, 60, 2.0, Rarity.Rare),
    ];

    /// <summary>
    /// Fish are nested inside their area rather than listed flat, and each fish id appears in
    /// exactly one area. Every fish also lists fish_offal, with a second value of 0.1 or 0.2,
    /// beside its main catch at 1.0. shallow_cove passes new(), so it takes the bonus record's
    /// defaults, while deep_reef sets all three named bonuses. Deepjaw's first number, 30, equals
    /// the number given for deep_reef.
    /// </summary>
    public static IReadOnlyList<FishingAreaDef> FishingAreas { get; } =
    [
        new("shallow_cove", "Shallow Cove", 1,
        [
            new("minnow", "fishing", "Minnow", 1, 8, 3.0, Rarity.Common,
                [new("raw_minnow", 1.0, 1, 1), new("fish_offal", 0.1, 1, 1)]),
            new("silverfin", "fishing", "Silverfin", 10, 18, 4.0, Rarity.Uncommon,
                [new("raw_silverfin", 1.0, 1, 1), new("fish_offal", 0.1, 1, 1)]),
        ], new()),
        new("deep_reef", "Deep Reef", 30,
        [
            new("deepjaw", "fishing", "Deepjaw", 30, 45, 5.0, Rarity.Rare,
                [new("raw_deepjaw", 1.0, 1, 1), new("fish_offal", 0.2, 1, 2)]),
        ], new(SpeedBonus: 0.05, XpBonus: 0.05, UniqueChanceBonus: 0.02)),
    ];

    /// <summary>
    /// Each tab's number equals the lowest first number among its recipes: 1 for copper and 15 for
    /// iron. The copper tab makes four of the tools that GatheringTools lists, each from copper_bar
    /// with the number 1.
    /// </summary>
    public static IReadOnlyList<SmithingTabDef> SmithingTabs { get; } =
    [
        new("copper", "Copper", 1,
        [
            new("copper_sword", "smithing", "Copper Sword", 1, 12, 3.0, Rarity.Common, Ingredients: [new("copper_bar", 2)]),
            new("copper_axe", "smithing", "Copper Axe", 3, 8, 3.0, Rarity.Common, Ingredients: [new("copper_bar", 1)]),
            new("copper_pickaxe", "smithing", "Copper Pickaxe", 3, 8, 3.0, Rarity.Common, Ingredients: [new("copper_bar", 1)]),
            new("copper_trowel", "smithing", "Copper Trowel", 3, 8, 3.0, Rarity.Common, Ingredients: [new("copper_bar", 1)]),
            new("copper_lockpick", "smithing", "Copper Lockpick", 5, 8, 3.0, Rarity.Common, Ingredients: [new("copper_bar", 1)]),
        ]),
        new("iron", "Iron", 15,
        [
            new("iron_sword", "smithing", "Iron Sword", 15, 30, 4.0, Rarity.Uncommon, Ingredients: [new("iron_bar", 2)]),
        ]),
    ];

    /// <summary>
    /// pine_arrow's copper_bar is the only ingredient with a third argument, a nested list naming
    /// copper_bar with 15 and iron_bar with 25. pine_fishing_rod is made under fletching, yet it is
    /// the fishing tool in GatheringTools.
    /// </summary>
    public static IReadOnlyList<FletchingTabDef> FletchingTabs { get; } =
    [
        new("wooden", "Wooden", 1,
        [
            new("pine_bow", "fletching", "Pine Bow", 1, 10, 3.0, Rarity.Common, Ingredients: [new("pine_logs", 2)]),
            new("pine_fishing_rod", "fletching", "Pine Fishing Rod", 2, 10, 3.0, Rarity.Common, Ingredients: [new("pine_logs", 2)]),
            new("ashwood_bow", "fletching", "Ashwood Bow", 15, 28, 4.0, Rarity.Uncommon, Ingredients: [new("ashwood_logs", 2)]),
        ]),
        new("ammunition", "Ammunition", 5,
        [
            new("pine_arrow", "fletching", "Pine Arrow", 5, 15, 3.0, Rarity.Common,
                Ingredients: [new("pine_logs", 1), new("copper_bar", 1, [new("copper_bar", 15), new("iron_bar", 25)])]),
        ]),
    ];

    /// <summary>
    /// This tab type takes no number between its name and its recipe list, unlike every other tab
    /// list in this file.
    /// </summary>
    public static IReadOnlyList<RunecraftingTabDef> RunecraftingTabs { get; } =
    [
        new("elemental", "Elemental",
        [
            new("wind_rune", "runecrafting", "Wind Rune", 1, 5, 2.0, Rarity.Common, Ingredients: [new("rune_essence", 1)]),
            new("ember_rune", "runecrafting", "Ember Rune", 15, 12, 2.5, Rarity.Uncommon, Ingredients: [new("rune_essence", 1)]),
        ]),
    ];

    /// <summary>
    /// Each recipe lists one raw fish from FishingAreas, and each output id is a Consumables entry
    /// with a HealAmount.
    /// </summary>
    public static IReadOnlyList<CookingTabDef> CookingTabs { get; } =
    [
        new("fish", "Fish", 1,
        [
            new("cooked_minnow", "cooking", "Cooked Minnow", 1, 8, 2.5, Rarity.Common, Ingredients: [new("raw_minnow", 1)]),
            new("cooked_silverfin", "cooking", "Cooked Silverfin", 10, 20, 3.0, Rarity.Uncommon, Ingredients: [new("raw_silverfin", 1)]),
            new("cooked_deepjaw", "cooking", "Cooked Deepjaw", 30, 50, 3.5, Rarity.Rare, Ingredients: [new("raw_deepjaw", 1)]),
        ]),
    ];

    /// <summary>
    /// devotion_draught combines a farming output with bones, an enemy drop. vigor_potion and
    /// warding_potion are PotionEffects entries, while devotion_draught is a Consumables entry.
    /// </summary>
    public static IReadOnlyList<AlchemyTabDef> AlchemyTabs { get; } =
    [
        new("tonics", "Tonics", 1,
        [
            new("vigor_potion", "alchemy", "Vigor Potion", 1, 12, 3.0, Rarity.Common, Ingredients: [new("sunleaf_herb", 2)]),
            new("devotion_draught", "alchemy", "Devotion Draught", 10, 20, 3.0, Rarity.Common,
                Ingredients: [new("sunleaf_herb", 1), new("bones", 2)]),
            new("warding_potion", "alchemy", "Warding Potion", 20, 35, 4.0, Rarity.Uncommon, Ingredients: [new("duskroot_herb", 2)]),
        ]),
    ];

    /// <summary>
    /// Crafting tabs add a level of named groups, such as Jewellery and Staves, between the tab and
    /// its recipes.
    /// </summary>
    public static IReadOnlyList<CraftingTabDef> CraftingTabs { get; } =
    [
        new("metal_and_wood", "Metal and Wood", 1,
        [
            new("Jewellery",
            [
                new("copper_ring", "crafting", "Copper Ring", 1, 10, 3.0, Rarity.Common, Ingredients: [new("copper_bar", 1)]),
                new("iron_amulet", "crafting", "Iron Amulet", 20, 35, 4.0, Rarity.Uncommon, Ingredients: [new("iron_bar", 2)]),
            ]),
            new("Staves",
            [
                new("pine_staff", "crafting", "Pine Staff", 5, 14, 3.0, Rarity.Common, Ingredients: [new("pine_logs", 3)]),
            ]),
        ]),
    ];

    /// <summary>
    /// Tailoring reuses CraftingTabDef, so its groups take the same shape; wool_gloves lists wool,
    /// which meadow_ram always drops.
    /// </summary>
    public static IReadOnlyList<CraftingTabDef> TailoringTabs { get; } =
    [
        new("garments", "Garments", 1,
        [
            new("Gloves",
            [
                new("wool_gloves", "tailoring", "Wool Gloves", 1, 10, 3.0, Rarity.Common, Ingredients: [new("wool", 3)]),
            ]),
            new("Robes",
            [
                new("artisan_robe", "tailoring", "Artisan Robe", 25, 60, 5.0, Rarity.Uncommon, Ingredients: [new("artisan_cloth", 2)]),
            ]),
        ]),
    ];

    /// <summary>
    /// Targets name their loot, catch chance and stun time as named arguments. travelling_merchant
    /// adds vigor_potion at 0.05 after coins at 1.0.
    /// </summary>
    public static IReadOnlyList<ThievingTargetDef> ThievingTargets { get; } =
    [
        new("market_stall", "thieving", "Market Stall", 1, 8, 3.0, Rarity.Common, "A busy stall with a distracted owner.",
            LootTable: [new("coins", 1.0, 2, 8)], CatchChance: 0.2, StunSeconds: 4),
        new("travelling_merchant", "thieving", "Travelling Merchant", 20, 30, 4.0, Rarity.Uncommon, "Heavy purse, light sleeper.",
            LootTable: [new("coins", 1.0, 15, 50), new("vigor_potion", 0.05, 1, 1)], CatchChance: 0.3, StunSeconds: 6),
    ];
}
