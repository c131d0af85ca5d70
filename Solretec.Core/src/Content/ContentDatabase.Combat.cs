/*
 * Declares combat content: enemies, the areas that group them, spells, prayers and prayer ward
 * tiers. Areas point to enemies by id, and spells list runes made in RunecraftingTabs, so these
 * lists depend on ids defined in Enemies and in the other ContentDatabase parts.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    /// <summary>
    /// Enemies use object initializers, so any property left out keeps whatever EnemyDef
    /// initialises it to; examples are AttackLevel on field_rat and RespawnSeconds on ember_wolf.
    /// Every AlwaysDrops entry carries 1.0 in its second slot, while every LootTable entry carries
    /// a value below 1.0.
    /// </summary>
    public static IReadOnlyList<EnemyDef> Enemies { get; } =
    [
        new()
        {
            Id = "field_rat", DisplayName = "Field Rat", ExamineText = "It nibbles at anything, including you.",
            MaxHp = 3, StrengthLevel = 1, DefenceLevel = 1, AttackStyle = CombatStyle.Melee,
            AttackSpeedSeconds = 4.0, RespawnSeconds = 5,
            AlwaysDrops = [new("bones", 1.0, 1, 1)],
            LootTable = [new("coins", 0.5, 1, 3)],
        },
        new()
        {
            Id = "meadow_ram", DisplayName = "Meadow Ram", ExamineText = "Thick wool, thicker skull.",
            MaxHp = 6, AttackLevel = 1, StrengthLevel = 1, DefenceLevel = 2, AttackStyle = CombatStyle.Melee,
            AttackSpeedSeconds = 3.6, RespawnSeconds = 10,
            AlwaysDrops = [new("bones", 1.0, 1, 1), new("wool", 1.0, 1, 2)],
            LootTable = [new("coins", 0.5, 2, 6)],
        },
        new()
        {
            Id = "ember_wolf", DisplayName = "Ember Wolf", ExamineText = "Its fur smoulders as it runs.",
            MaxHp = 60, AttackLevel = 30, StrengthLevel = 10, DefenceLevel = 25, MeleeDefenceBonus = 5,
            AttackStyle = CombatStyle.Melee, CanBurn = true, BurnChance = 0.1,
            AlwaysDrops = [new("bones", 1.0, 1, 1)],
            LootTable = [new("coins", 0.6, 10, 30), new("iron_ore", 0.2, 1, 3)],
        },
        new()
        {
            Id = "ember_imp", DisplayName = "Ember Imp", ExamineText = "A giggling spark with a temper.",
            MaxHp = 45, MagicLevel = 28, MagicMaxHit = 9, DefenceLevel = 20, MagicDefenceBonus = 10,
            AttackStyle = CombatStyle.Magic, AttackSpeedSeconds = 3.0,
            AlwaysDrops = [new("bones", 1.0, 1, 1)],
            LootTable = [new("coins", 0.6, 10, 30), new("ember_rune", 0.3, 2, 5)],
        },
        new()
        {
            Id = "abyss_lurker", DisplayName = "Abyss Lurker", ExamineText = "Only its eyes catch the light.",
            MaxHp = 900, RangedLevel = 220, RangedStrength = 80, DefenceLevel = 200, RangedDefenceBonus = 40,
            AttackStyle = CombatStyle.Ranged, CanPoison = true, SlayerLevelRequired = 60,
            AlwaysDrops = [new("wyrm_bones", 1.0, 1, 1)],
            LootTable = [new("coins", 0.8, 100, 300), new("raw_deepjaw", 0.3, 1, 3)],
        },
        new()
        {
            Id = "abyss_warden", DisplayName = "Abyss Warden", ExamineText = "The keeper of the deepest gate.",
            MaxHp = 3000, AttackLevel = 300, StrengthLevel = 150, DefenceLevel = 300, MeleeDefenceBonus = 80,
            AttackStyle = CombatStyle.Melee, AttackSpeedSeconds = 3.6, ImmuneToPoison = true, CanBleed = true,
            SlayerLevelRequired = 60, IsDungeonBoss = true, RespawnSeconds = 120,
            AlwaysDrops = [new("wyrm_bones", 1.0, 2, 4), new("coins", 1.0, 500, 1500)],
            LootTable = [new("voidfang_sword", 0.01, 1, 1)],
        },
    ];

    /// <summary>
    /// Each area lists enemy ids paired with integers (3 and 2, or 9 and 1) and ends with one of
    /// its own enemy ids. abyssal_depths is the only area with a nonzero fifth argument, 60,
    /// matching the SlayerLevelRequired on both abyss enemies.
    /// </summary>
    public static IReadOnlyList<AreaDef> Areas { get; } =
    [
        new("green_meadow", "Green Meadow", "Gentle fields at the edge of town.", 2, 0,
            [new("field_rat", 3), new("meadow_ram", 2)], "meadow_ram"),
        new("ember_hills", "Ember Hills", "Scorched slopes where wolves hunt.", 30, 0,
            [new("ember_wolf", 3), new("ember_imp", 2)], "ember_wolf"),
        new("abyssal_depths", "Abyssal Depths", "A dungeon below the sea floor.", 95, 60,
            [new("abyss_lurker", 9), new("abyss_warden", 1)], "abyss_lurker"),
    ];

    /// <summary>
    /// Spells list rune ingredients by item id. ember_bolt lists both rune types and adds a fifth
    /// argument, 1.6, that wind_bolt leaves out.
    /// </summary>
    public static IReadOnlyList<SpellDef> Spells { get; } =
    [
        new("wind_bolt", "Wind Bolt", 1, [new("wind_rune", 1)]),
        new("ember_bolt", "Ember Bolt", 15, [new("wind_rune", 1), new("ember_rune", 1)], 1.6),
    ];

    /// <summary>
    /// Each prayer holds one PercentAdditive modifier of 0.10; battle_focus's matches the modifier
    /// vigor_potion lists.
    /// </summary>
    public static IReadOnlyList<PrayerDef> Prayers { get; } =
    [
        new("stone_skin", "Stone Skin", 1, 3,
            [new(StatType.Defense, ModifierOperation.PercentAdditive, 0.10)], "Hardens the skin."),
        new("battle_focus", "Battle Focus", 20, 6,
            [new(StatType.AttackPower, ModifierOperation.PercentAdditive, 0.10)], "Sharpens every strike."),
    ];

    /// <summary>
    /// Tier 1 is the tier warding_potion names through PrayerWardTier. Tier 2 leaves its nullable
    /// middle value null where tier 1 sets 25.
    /// </summary>
    public static IReadOnlyList<PrayerWardTierDef> PrayerWardTiers { get; } =
    [
        new(1, 25, 0.10),
        new(2, null, 0.20),
    ];
}
