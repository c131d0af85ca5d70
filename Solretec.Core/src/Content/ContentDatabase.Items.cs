/*
 * Declares item content: the master list of ItemDef records and the side tables that give some of
 * those items extra roles. The roles are equipment, food, potions, gathering tools, skill capes,
 * pouches, companions and mythic weapon effects. The side tables key on the same string id as the
 * ItemDef, so one item such as voidfang_sword appears in Items, EquipmentDefs and
 * MythicWeaponEffects at once, and abyss_warden drops it by that id. Changing an id means changing
 * it in every table here, in the recipe that produces it and in any drop or quest that names it.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Skills;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    /// <summary>
    /// Every id here is distinct, and each recipe product, gathering output, enemy drop and quest
    /// reward named elsewhere has a matching entry with the same id. The section comments only
    /// group entries; ItemCategory is the tag. The smithed axe, pickaxe, trowel and lockpick and
    /// the fletched fishing rod are all ItemCategory.Tool, not Smithing or Fletching.
    /// </summary>
    public static IReadOnlyList<ItemDef> Items { get; } =
    [
        // Gathered resources.
        new("pine_logs", "Pine Logs", Rarity.Common, ItemCategory.Woodcutting, "", "Resinous logs that catch fire easily.", BasePrice: 4),
        new("ashwood_logs", "Ashwood Logs", Rarity.Uncommon, ItemCategory.Woodcutting, "", "Pale, dense logs.", BasePrice: 12),
        new("copper_ore", "Copper Ore", Rarity.Common, ItemCategory.Mining, "", "A lump of greenish ore.", BasePrice: 5),
        new("iron_ore", "Iron Ore", Rarity.Uncommon, ItemCategory.Mining, "", "A heavy, rust-red ore.", BasePrice: 14),
        new("rune_essence", "Rune Essence", Rarity.Common, ItemCategory.Mining, "", "A shard that hums faintly.", BasePrice: 3),
        new("raw_minnow", "Raw Minnow", Rarity.Common, ItemCategory.Fishing, "", "A tiny silver fish.", BasePrice: 3),
        new("raw_silverfin", "Raw Silverfin", Rarity.Uncommon, ItemCategory.Fishing, "", "A quick fish with bright fins.", BasePrice: 10),
        new("raw_deepjaw", "Raw Deepjaw", Rarity.Rare, ItemCategory.Fishing, "", "A toothy fish from the reef.", BasePrice: 30),
        new("fish_offal", "Fish Offal", Rarity.Common, ItemCategory.Fishing, "", "Scraps that make fine compost.", BasePrice: 1),
        new("sunleaf_herb", "Sunleaf", Rarity.Common, ItemCategory.Farming, "", "A bright yellow herb.", BasePrice: 6),
        new("duskroot_herb", "Duskroot", Rarity.Uncommon, ItemCategory.Farming, "", "A dark, bitter root.", BasePrice: 18),
        new("emberroost_chicken", "Emberroost Chicken", Rarity.Common, ItemCategory.Farming, "", "Hunting bait for the lower hills.", BasePrice: 20),
        new("thornback_wolf_haunch", "Thornback Wolf Haunch", Rarity.Uncommon, ItemCategory.Farming, "", "Hunting bait for the wilds.", BasePrice: 60),
        new("venomfang_serpent_steak", "Venomfang Serpent Steak", Rarity.Rare, ItemCategory.Farming, "", "Hunting bait for the depths.", BasePrice: 150),
        new("wool", "Wool", Rarity.Common, ItemCategory.Loot, "", "A tuft of coarse wool.", BasePrice: 2),
        new("bones", "Bones", Rarity.Common, ItemCategory.Loot, "", "Bones to offer at an altar.", BasePrice: 3),
        new("wyrm_bones", "Wyrm Bones", Rarity.Rare, ItemCategory.Loot, "", "Heavy bones of a deep-dwelling beast.", BasePrice: 40),
        new("coins", "Coins", Rarity.Common, ItemCategory.Loot, "", "Gold coins.", BasePrice: 1),
        new("artisan_cloth", "Artisan Cloth", Rarity.Uncommon, ItemCategory.Tailoring, "", "Cloth earned from hunting contracts.", BasePrice: 25),
        new("ethereal_cloth", "Ethereal Cloth", Rarity.Rare, ItemCategory.Tailoring, "", "Shimmering cloth from hunting contracts.", BasePrice: 80),
        new("leviathan_cloth", "Leviathan Cloth", Rarity.Epic, ItemCategory.Tailoring, "", "Scaled cloth from the hardest contracts.", BasePrice: 250),

        // Smelted, smithed, fletched, crafted and tailored products (ids of their recipes).
        new("copper_bar", "Copper Bar", Rarity.Common, ItemCategory.Smelting, "", "A bar of soft copper.", BasePrice: 12),
        new("iron_bar", "Iron Bar", Rarity.Uncommon, ItemCategory.Smelting, "", "A bar of sturdy iron.", BasePrice: 32),
        new("copper_sword", "Copper Sword", Rarity.Common, ItemCategory.Smithing, "", "A short copper blade.", BasePrice: 30),
        new("iron_sword", "Iron Sword", Rarity.Uncommon, ItemCategory.Smithing, "", "A dependable iron blade.", BasePrice: 80),
        new("copper_axe", "Copper Axe", Rarity.Common, ItemCategory.Tool, "", "Cuts trees a little faster.", BasePrice: 25),
        new("copper_pickaxe", "Copper Pickaxe", Rarity.Common, ItemCategory.Tool, "", "Mines ore a little faster.", BasePrice: 25),
        new("pine_fishing_rod", "Pine Fishing Rod", Rarity.Common, ItemCategory.Tool, "", "Catches fish a little faster.", BasePrice: 25),
        new("copper_trowel", "Copper Trowel", Rarity.Common, ItemCategory.Tool, "", "Grows crops a little faster.", BasePrice: 25),
        new("copper_lockpick", "Copper Lockpick", Rarity.Common, ItemCategory.Tool, "", "Picks pockets a little faster.", BasePrice: 25),
        new("pine_bow", "Pine Bow", Rarity.Common, ItemCategory.Fletching, "", "A light two-handed bow.", BasePrice: 20),
        new("ashwood_bow", "Ashwood Bow", Rarity.Uncommon, ItemCategory.Fletching, "", "A strong two-handed bow.", BasePrice: 60),
        new("pine_arrow", "Pine Arrow", Rarity.Common, ItemCategory.Fletching, "", "Arrows for any bow.", BasePrice: 1),
        new("pine_staff", "Pine Staff", Rarity.Common, ItemCategory.Crafting, "", "A plain staff for casting.", BasePrice: 20),
        new("copper_ring", "Copper Ring", Rarity.Common, ItemCategory.Crafting, "", "A simple band of copper.", BasePrice: 18),
        new("iron_amulet", "Iron Amulet", Rarity.Uncommon, ItemCategory.Crafting, "", "A heavy iron pendant.", BasePrice: 70),
        new("wool_gloves", "Wool Gloves", Rarity.Common, ItemCategory.Tailoring, "", "Warm, if itchy.", BasePrice: 8),
        new("artisan_robe", "Artisan Robe", Rarity.Uncommon, ItemCategory.Tailoring, "", "A robe of fine hunting cloth.", BasePrice: 90),
        new("wind_rune", "Wind Rune", Rarity.Common, ItemCategory.Runecrafting, "", "Fuels wind spells.", BasePrice: 4),
        new("ember_rune", "Ember Rune", Rarity.Uncommon, ItemCategory.Runecrafting, "", "Fuels fire spells.", BasePrice: 9),
        new("cooked_minnow", "Cooked Minnow", Rarity.Common, ItemCategory.Cooking, "", "Heals a little.", BasePrice: 5),
        new("cooked_silverfin", "Cooked Silverfin", Rarity.Uncommon, ItemCategory.Cooking, "", "Heals a fair amount.", BasePrice: 15),
        new("cooked_deepjaw", "Cooked Deepjaw", Rarity.Rare, ItemCategory.Cooking, "", "Heals a great deal.", BasePrice: 45),
        new("vigor_potion", "Vigor Potion", Rarity.Common, ItemCategory.Alchemy, "", "Raises attack power for a while.", BasePrice: 20),
        new("warding_potion", "Warding Potion", Rarity.Uncommon, ItemCategory.Alchemy, "", "Raises defence and lights a prayer ward.", BasePrice: 50),
        new("devotion_draught", "Devotion Draught", Rarity.Common, ItemCategory.Alchemy, "", "Restores prayer points.", BasePrice: 25),

        // Rare gear.
        new("voidfang_sword", "Voidfang Sword", Rarity.Mythic, ItemCategory.Loot, "", "Drinks the life of what it cuts.", BasePrice: 5000),
        new("woodcutting_cape", "Woodcutting Cape", Rarity.Legendary, ItemCategory.Shop, "", "Worn by master woodcutters.", BasePrice: 10000),
        new("thieving_cape", "Thieving Cape", Rarity.Legendary, ItemCategory.Shop, "", "Worn by master thieves.", BasePrice: 10000),
        new("prayer_cape", "Prayer Cape", Rarity.Legendary, ItemCategory.Shop, "", "Worn by the most devout.", BasePrice: 10000),
        new("woodcutting_pouch", "Woodcutting Pouch", Rarity.Uncommon, ItemCategory.Shop, "", "Adds woodcutting XP while it has charges.", BasePrice: 200),
        new("sapling_sprite", "Sapling Sprite", Rarity.Epic, ItemCategory.Companion, "", "A tiny spirit found among the trees.", BasePrice: 500),

        // Shop unlocks.
        new("auto_eat_basic", "Auto-Eat I", Rarity.Common, ItemCategory.Shop, "", "Eats food for you in combat.", BasePrice: 500),
        new("auto_eat_advanced", "Auto-Eat II", Rarity.Uncommon, ItemCategory.Shop, "", "Eats food sooner and smarter.", BasePrice: 2500),
        new("auto_eat_master", "Auto-Eat III", Rarity.Rare, ItemCategory.Shop, "", "Adds food presets.", BasePrice: 10000),
        new("inventory_expansion", "Inventory Expansion", Rarity.Uncommon, ItemCategory.Shop, "", "Ten more inventory slots.", BasePrice: 1000),
        new("inventory_tab", "Inventory Tab", Rarity.Uncommon, ItemCategory.Shop, "", "One more inventory tab.", BasePrice: 800),
        new("title_woodsman", "Title: the Woodsman", Rarity.Uncommon, ItemCategory.Cosmetic, "", "A title for your name.", BasePrice: 300),
        new("border_gilded", "Gilded Border", Rarity.Rare, ItemCategory.Cosmetic, "", "A golden frame for your portrait.", BasePrice: 600),
        new("iron_axe", "Iron Axe", Rarity.Uncommon, ItemCategory.Tool, "", "Cuts trees faster.", BasePrice: 70),
        new("tree_reset_scroll", "Tree Reset Scroll", Rarity.Rare, ItemCategory.Shop, "", "Resets one skill tree, refunding its points.", BasePrice: 250),
    ];

    /// <summary>
    /// Entries attach slots and stat modifiers to item ids. The number after the modifier list is
    /// 1, 15, 20, 25, 90 or 99, and for copper_sword and iron_sword it equals the first number of
    /// their smithing recipes. The optional string list names a skill. The three capes share the
    /// Cloak slot at 99, and woodcutting_pouch shares the Ammo slot with pine_arrow. Only the two
    /// bows and pine_staff set IsTwoHanded.
    /// </summary>
    public static IReadOnlyList<EquipmentDef> EquipmentDefs { get; } =
    [
        new("copper_sword", EquipmentSlot.Weapon, [new(StatType.AttackPower, ModifierOperation.Flat, 4)], 1),
        new("iron_sword", EquipmentSlot.Weapon, [new(StatType.AttackPower, ModifierOperation.Flat, 9)], 15),
        new("voidfang_sword", EquipmentSlot.Weapon,
            [new(StatType.AttackPower, ModifierOperation.Flat, 40), new(StatType.CritChance, ModifierOperation.Flat, 0.05)], 90),
        new("pine_bow", EquipmentSlot.Weapon, [new(StatType.RangedAttackPower, ModifierOperation.Flat, 4)], 1, ["ranged"], IsTwoHanded: true),
        new("ashwood_bow", EquipmentSlot.Weapon, [new(StatType.RangedAttackPower, ModifierOperation.Flat, 9)], 15, ["ranged"], IsTwoHanded: true),
        new("pine_staff", EquipmentSlot.Weapon, [new(StatType.MagicAttackPower, ModifierOperation.Flat, 4)], 1, ["magic"], IsTwoHanded: true),
        new("pine_arrow", EquipmentSlot.Ammo, [new(StatType.RangedAttackPower, ModifierOperation.Flat, 2)], 1, ["ranged"]),
        new("copper_ring", EquipmentSlot.Ring1, [new(StatType.AttackPower, ModifierOperation.Flat, 1)], 1),
        new("iron_amulet", EquipmentSlot.Necklace, [new(StatType.Health, ModifierOperation.Flat, 20)], 20),
        new("wool_gloves", EquipmentSlot.Hands, [new(StatType.Defense, ModifierOperation.Flat, 1)], 1),
        new("artisan_robe", EquipmentSlot.Body, [new(StatType.Defense, ModifierOperation.Flat, 6)], 25),
        new("woodcutting_cape", EquipmentSlot.Cloak, [new(StatType.Defense, ModifierOperation.Flat, 5)], 99, ["woodcutting"]),
        new("thieving_cape", EquipmentSlot.Cloak, [new(StatType.Defense, ModifierOperation.Flat, 5)], 99, ["thieving"]),
        new("prayer_cape", EquipmentSlot.Cloak, [new(StatType.Defense, ModifierOperation.Flat, 5)], 99, ["prayer"]),
        new("woodcutting_pouch", EquipmentSlot.Ammo, [], 1, ["woodcutting"]),
        new("sapling_sprite", EquipmentSlot.Pet, [], 1, ["woodcutting"]),
    ];

    /// <summary>
    /// Each entry sets only one of HealAmount or PrayerRestoreAmount by name, leaving the other at
    /// its default. The three cooked fish rise 20, 50 and 120, in step with their cooking recipes'
    /// first numbers of 1, 10 and 30.
    /// </summary>
    public static IReadOnlyList<ConsumableDef> Consumables { get; } =
    [
        new("cooked_minnow", HealAmount: 20),
        new("cooked_silverfin", HealAmount: 50),
        new("cooked_deepjaw", HealAmount: 120),
        new("devotion_draught", PrayerRestoreAmount: 20),
    ];

    /// <summary>
    /// Durations are TimeSpan values of five and ten minutes. Only warding_potion sets CuresPoison
    /// and PrayerWardTier 1, the first row of PrayerWardTiers. It uses a Flat Defense modifier
    /// where vigor_potion uses a PercentAdditive AttackPower one.
    /// </summary>
    public static IReadOnlyList<PotionEffectDef> PotionEffects { get; } =
    [
        new("vigor_potion", TimeSpan.FromMinutes(5), [new(StatType.AttackPower, ModifierOperation.PercentAdditive, 0.10)]),
        new("warding_potion", TimeSpan.FromMinutes(10), [new(StatType.Defense, ModifierOperation.Flat, 5)],
            CuresPoison: true, PrayerWardTier: 1),
    ];

    /// <summary>
    /// Each row ties a tool item to one skill id with an integer and a fraction. Woodcutting has
    /// two tools, copper_axe at 1 with 0.10 and iron_axe at 15 with 0.20, while every other skill
    /// listed has one.
    /// </summary>
    public static IReadOnlyList<GatheringToolDef> GatheringTools { get; } =
    [
        new("copper_axe", "woodcutting", 1, 0.10),
        new("copper_pickaxe", "mining", 1, 0.10),
        new("pine_fishing_rod", "fishing", 1, 0.10),
        new("copper_trowel", "farming", 1, 0.10),
        new("copper_lockpick", "thieving", 1, 0.10),
        new("iron_axe", "woodcutting", 15, 0.20),
    ];

    /// <summary>
    /// Cape options are named arguments, so each cape sets only the effects it lists. Only
    /// woodcutting_cape names a second skill, firemaking, with its own 0.05 alongside 0.05 and
    /// GatheringOverflow for woodcutting. Each cape id matches a Cloak entry in EquipmentDefs.
    /// </summary>
    public static IReadOnlyList<SkillCapeDef> SkillCapes { get; } =
    [
        new("woodcutting_cape", ["woodcutting"], GatheringOverflow: true, OutputChanceBonus: 0.05,
            SecondarySkillId: "firemaking", SecondaryOutputChanceBonus: 0.05),
        new("thieving_cape", ["thieving"], StunDurationReduction: 0.25, StunSkipChance: 0.10),
        new("prayer_cape", ["prayer"], PrayerDrainReduction: 0.20, DeathItemLossReduction: 0.50),
    ];

    /// <summary>
    /// woodcutting_pouch is both an Ammo entry in EquipmentDefs and the only pouch, bound to
    /// woodcutting with the numbers 500 and 0.10.
    /// </summary>
    public static IReadOnlyList<PouchDef> Pouches { get; } =
    [
        new("woodcutting_pouch", "woodcutting", 500, 0.10),
    ];

    /// <summary>
    /// sapling_sprite is also the Pet-slot entry in EquipmentDefs. Its last value, 0.0005, is
    /// smaller than any other fraction in these tables.
    /// </summary>
    public static IReadOnlyList<CompanionDef> Companions { get; } =
    [
        new("sapling_sprite", "woodcutting", "Sapling Sprite", 0.0005),
    ];

    /// <summary>
    /// voidfang_sword is the only Mythic item and the only weapon with an entry here;
    /// abyss_warden's LootTable lists it with 0.01 as its second value.
    /// </summary>
    public static IReadOnlyList<MythicWeaponEffectDef> MythicWeaponEffects { get; } =
    [
        new("voidfang_sword", LifestealPercent: 0.05, DoubleStrikeChance: 0.10),
    ];
}
