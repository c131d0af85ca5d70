using Solretec.Core.Activities;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Tracks and advances the player's proficiency <see cref="ProficiencyProgress.Level"/> for activities
/// and recipes.
/// </summary>
/// <remarks>
/// <para>
/// Proficiency level is derived deterministically from <see cref="ProficiencyProgress.Experience"/>
/// against <see cref="IXpTableRepository"/> for the matching content id.
/// </para>
/// <para>
/// Each gathering/crafting proficiency additionally unlocks two perks based on level: flat production
/// bonuses (<see cref="GetProductionBonus"/>) and plain-stat gear affixes rolled on unique gear
/// (<see cref="RollUniqueBonuses"/>).
/// </para>
/// </remarks>
public sealed class ProficiencyService
{
    /// <summary>Highest achievable proficiency level.</summary>
    public const int MaxLevel = 120;

    private readonly IXpTableRepository       _xpTable;
    private readonly IEquipmentDefinitionRepository _equipment;

    /// <summary>
    /// At <see cref="MaxLevel"/>, the chance a newly-rolled unique gear item gets a second distinct
    /// stat line.
    /// </summary>
    public const double SecondAffixChanceAtMaxLevel = 1.00;

    /// <summary>Plain player-stat pools unique gear rolls can draw from, per gear slot key.</summary>
    private static readonly Dictionary<ProficiencyGearCategory, StatType[]> GearStatPools = new()
    {
        [ProficiencyGearCategory.Weapon]  = [StatType.AttackPower, StatType.CritChance,   StatType.CritDamage, StatType.Speed],
        [ProficiencyGearCategory.Armor]   = [StatType.Defense, StatType.Health],
        [ProficiencyGearCategory.Jewelry] = [StatType.Health, StatType.AttackPower, StatType.Defense, StatType.CritChance, StatType.CritDamage, StatType.Speed],
    };

    /// <summary>
    /// Skill tracks that have been moved to the skill tree's passive traits and are disabled in the old Proficiency Menu.
    /// </summary>
    private static readonly HashSet<string> SkillsMigratedToSkillTree = new()
    {
        "woodcutting", "mining", "fishing", "farming", "smithing", "fletching", "cooking", "firemaking", "crafting", "tailoring", "alchemy", "runecrafting"
    };

    /// <summary>
    /// An unknown or differently cased id returns false, because the set uses the default
    /// case-sensitive comparer.
    /// </summary>
    public static bool IsMigratedToSkillTree(string skillId) => SkillsMigratedToSkillTree.Contains(skillId);

    public ProficiencyService(IXpTableRepository xpTable, IEquipmentDefinitionRepository equipment)
    {
        _xpTable = xpTable;
        _equipment = equipment;
    }

    /// <summary>
    /// Resolves the proficiency <see cref="ProficiencyProgress.Level"/> for <paramref name="contentId"/>
    /// on <paramref name="player"/>, or <c>1</c> if the player has no progress recorded for it yet.
    /// </summary>
    public static int GetLevel(Player player, string contentId)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Reading never creates a progress entry. Missing ids report level 1, the same as a fresh
        // ProficiencyProgress is assumed to start at.
        return player.Proficiency.TryGetValue(contentId, out var progress) ? progress.Level : 1;
    }

    /// <summary>
    /// Converts a player's lifetime action/craft counts (from <see cref="Player.Statistics"/>) into
    /// proficiency XP retroactively. A no-op for any activity/recipe the player already has at least that
    /// much XP in, and for unknown content ids. XP granted here is each activity's flat per-action amount
    /// (<see cref="IActivityDefinition.XpPerAction"/>) times the count; treat the result as a conservative
    /// floor, not an exact reconstruction.
    /// </summary>
    public void BackfillFromLifetimeStats(Player player, IActivityDefinitionRepository activities)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(activities);

        foreach (var (skillId, actions) in player.Statistics.Gathering.ActionsBySkillId)
            BackfillOne(player, activities, skillId, actions);

        foreach (var (recipeId, crafted) in player.Statistics.Crafting.ItemsCraftedByRecipeId)
            BackfillOne(player, activities, recipeId, crafted);
    }

    private void BackfillOne(Player player, IActivityDefinitionRepository activities, string contentId, long actions)
    {
        // Zero or negative counts are skipped before any lookup, so they never create a progress
        // entry.
        if (actions <= 0) return;
        var def = activities.GetById(contentId);
        if (def is null) return;

        // The result is the plain product of the lifetime count and the per-action amount. Boosts
        // and any per-action variation are ignored, which is why the result is only a floor.
        long targetXp = actions * def.XpPerAction;
        if (!player.Proficiency.TryGetValue(contentId, out var progress))
        {
            progress = new ProficiencyProgress();
            // The new entry is stored before the XP comparison, so a known activity with positive
            // count always ends up with an entry.
            player.Proficiency[contentId] = progress;
        }

        // This check makes backfill idempotent and never lowers XP. Running it twice, or after
        // live play has already earned more, leaves progress unchanged, though an empty progress
        // entry may still have been created above.
        if (targetXp <= progress.Experience) return;

        progress.Experience = targetXp;
        progress.Level = 1;
        // Level is rebuilt from 1 rather than from the old level, because Experience may have
        // jumped past several thresholds. No level-up events are queued here, so a backfill never
        // announces levels. Example: 500 actions at 3 XP each sets Experience to 1500, then Level
        // climbs while 1500 meets the next level's requirement.
        while (progress.Level < MaxLevel && progress.Experience >= _xpTable.GetRequiredXp(contentId, progress.Level + 1))
            progress.Level++;
    }

    /// <summary>
    /// Awards <paramref name="xp"/> proficiency in <paramref name="contentId"/> to <paramref name="player"/>,
    /// bumping <see cref="ProficiencyProgress.Level"/> (and queuing a <see cref="ProficiencyLevelUpEvent"/>
    /// per level crossed) while the new total experience meets the next level's requirement, up to
    /// <see cref="MaxLevel"/>.
    /// </summary>
    public void AddExperience(Player player, string contentId, long xp, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (!player.Proficiency.TryGetValue(contentId, out var progress))
        {
            progress = new ProficiencyProgress();
            player.Proficiency[contentId] = progress;
        }

        // The boost applies only while XpBoostUntil is strictly after now. The bonus is truncated
        // toward zero, so with a 0.5 bonus a 3 XP grant becomes 3 + 1 = 4.
        if (player.State.XpBoostUntil > now)
            xp += (long)(xp * player.State.XpBoostBonus);

        progress.Experience += xp;

        // The loop runs once per level crossed, so a large grant queues one event for each level.
        // At MaxLevel it stops even if Experience keeps growing, and Experience itself is never
        // capped.
        while (progress.Level < MaxLevel && progress.Experience >= _xpTable.GetRequiredXp(contentId, progress.Level + 1))
        {
            progress.Level++;
            player.Events.Add(new ProficiencyLevelUpEvent(player.Id, contentId, progress.Level));
        }
    }

    /// <summary>
    /// Chance that a successful gather/forage/fish roll yields its configured unique item instead of
    /// the ordinary drops (if the activity defines one at all).
    /// </summary>
    public static double GetUniqueCatchChance(int level) => level switch
    {
        < 25 => 0.00,
        < 50 => 0.02,
        < 75 => 0.06,
        < 99 => 0.12,
        < MaxLevel => 0.20,
        _ => 0.30, // at MaxLevel
    };

    /// <summary>
    /// Which gear slot key an equipment content id belongs to for unique-gear purposes —
    /// <see cref="ProficiencyGearCategory.None"/> for unknown ids and ammo/pet slots, which never roll uniques.
    /// </summary>
    public ProficiencyGearCategory GetGearSlotCategory(string contentId) => _equipment.GetById(contentId)?.Slot switch
    {
        null => ProficiencyGearCategory.None,
        EquipmentSlot.Weapon => ProficiencyGearCategory.Weapon,
        EquipmentSlot.Ring1 or EquipmentSlot.Ring2 or EquipmentSlot.Necklace => ProficiencyGearCategory.Jewelry,
        EquipmentSlot.Ammo or EquipmentSlot.Pet => ProficiencyGearCategory.None,
        _ => ProficiencyGearCategory.Armor,
    };

    /// <summary>
    /// Chance that a successful roll of a gear-category (non-<see cref="ProficiencyGearCategory.None"/>)
    /// proficiency yields a unique equipment item, by proficiency level.
    /// </summary>
    public double GetUniqueRollChance(IActivityDefinition def, int level)
    {
        ArgumentNullException.ThrowIfNull(def);
        // Gear eligibility is looked up by the activity id as an equipment id. Unknown ids and
        // ammo or pet slots always give 0.
        if (GetGearSlotCategory(def.Id) is ProficiencyGearCategory.None) return 0.00;

        return level switch
        {
            < 25 => 0.00,
            < 50 => 0.04,
            < 75 => 0.12,
            < 99 => 0.24,
            < MaxLevel => 0.40,
            _ => 0.60, // at MaxLevel
        };
    }

    /// <summary>
    /// Rolls the bonus(es) applied to a newly crafted unique equipment instance at <paramref name="level"/>:
    /// one bonus drawn from the item's gear slot pool, and, at <see cref="MaxLevel"/> only, a second
    /// distinct bonus with <see cref="SecondAffixChanceAtMaxLevel"/> chance. Empty for items without a
    /// gear category or definition.
    /// </summary>
    public IReadOnlyList<EquipmentStatBonus> RollUniqueBonuses(string itemId, int level, Random rng)
    {
        ArgumentNullException.ThrowIfNull(rng);
        var category = GetGearSlotCategory(itemId);
        var def = _equipment.GetById(itemId);
        // Both checks are needed. The category lookup already returns None for an unknown id, but
        // def is used below for base values.
        if (category is ProficiencyGearCategory.None || def is null)
            return [];

        var pool = GearStatPools[category];
        // With SecondAffixChanceAtMaxLevel at 1.00, NextDouble (always below 1) makes a second
        // affix certain at MaxLevel. The rng draw still happens, so the sequence of later rolls
        // depends on level.
        int totalAffixes = level >= MaxLevel && rng.NextDouble() < SecondAffixChanceAtMaxLevel ? 2 : 1;

        var result = new List<EquipmentStatBonus>();
        var usedStats = new HashSet<StatType>();
        for (int affix = 0; affix < totalAffixes; affix++)
        {
            // Stats already drawn are removed from the pool, so two affixes on one item always
            // differ.
            var available = pool.Where(s => !usedStats.Contains(s)).ToArray();
            // This guards against a pool with fewer distinct stats than affixes requested. The
            // current pools all hold at least two.
            if (available.Length == 0) break;
            var stat = available[rng.Next(available.Length)];
            usedStats.Add(stat);
            result.Add(RollBonusForStat(def, stat, level));
        }

        return result;
    }

    /// <summary>
    /// Every plain-stat line <paramref name="itemId"/>'s gear slot pool could roll as a unique bonus,
    /// each rolled at <see cref="MaxLevel"/>. Empty for the same items <see cref="RollUniqueBonuses"/>
    /// treats as ineligible.
    /// </summary>
    public IReadOnlyList<EquipmentStatBonus> PreviewPossibleUniqueBonuses(string itemId)
    {
        ArgumentNullException.ThrowIfNull(itemId);
        var category = GetGearSlotCategory(itemId);
        var def = _equipment.GetById(itemId);
        if (category is ProficiencyGearCategory.None || def is null)
            return [];

        // Each stat in the pool is shown once at the MaxLevel magnitude, so the preview gives the
        // upper bound and not what a lower level would roll.
        return GearStatPools[category].Select(stat => RollBonusForStat(def, stat, MaxLevel)).ToList();
    }

    /// <summary>
    /// How hard a roll of a gear stat line hits at proficiency <paramref name="level"/>.
    /// </summary>
    private static double AffixMagnitudeMultiplier(int level) => level switch
    {
        >= MaxLevel => 2.00,
        >= 99 => 1.75,
        >= 75 => 1.50,
        >= 50 => 1.25,
        _ => 1.00,
    };

    /// <summary>
    /// Flat bonus of 15% of the item's own base <see cref="EquipmentDef.StatBonuses"/> value on that stat,
    /// scaled by <see cref="AffixMagnitudeMultiplier"/> — rounded to a whole number (at least 1) when the
    /// base value is at least 1, otherwise kept fractional (at least 0.01). If the item has no base bonus on
    /// that stat, falls back to a small percent roll sized off <see cref="EquipmentDef.RequiredLevel"/>, also
    /// scaled by <see cref="AffixMagnitudeMultiplier"/>.
    /// </summary>
    private static EquipmentStatBonus RollBonusForStat(EquipmentDef def, StatType stat, int level)
    {
        var existing = def.StatBonuses.FirstOrDefault(b => b.Stat == stat);
        double multiplier = AffixMagnitudeMultiplier(level);

        if (existing is not null)
        {
            double raw = existing.Value * 0.15 * multiplier;
            // Base values of magnitude 1 or more round to a whole number of at least 1. Smaller
            // values keep three decimals with a floor of 0.01. Example: base 40 at level 99 gives
            // 40 × 0.15 × 1.75 = 10.5, which rounds to 10 because Math.Round uses banker's
            // rounding. A negative base always becomes the positive floor.
            double value = System.Math.Abs(existing.Value) >= 1.0 ? System.Math.Max(1.0, System.Math.Round(raw)) : System.Math.Max(0.01, System.Math.Round(raw, 3));
            return new EquipmentStatBonus(stat, ModifierOperation.Flat, value);
        }

        // The fallback percent grows by 0.01 per full 20 required levels. Example: RequiredLevel
        // 45 at MaxLevel gives (0.01 + 2 × 0.01) × 2 = 0.06.
        double percent = (0.01 + System.Math.Floor(def.RequiredLevel / 20.0) * 0.01) * multiplier;
        return new EquipmentStatBonus(stat, ModifierOperation.PercentAdditive, percent);
    }

    /// <summary>
    /// Flat gathering/crafting bonuses active at <paramref name="level"/> for the activity whose
    /// proficiency this is.
    /// </summary>
    public ProficiencyProductionBonus GetProductionBonus(IActivityDefinition def, int level)
    {
        ArgumentNullException.ThrowIfNull(def);

        // Skills that have been migrated to the skill tree yield 0 flat production bonuses from proficiency level,
        // preventing double-stacking.
        if (SkillsMigratedToSkillTree.Contains(def.SkillId))
        {
            return new ProficiencyProductionBonus(0, 0, 0, 0, 0);
        }

        // Prayer takes its own table before the gear check, so a prayer activity never gets gear
        // or resource bonuses.
        if (def.SkillId == "prayer")
            return PrayerBonus(level);

        // The activity's own id decides the track. Ids that resolve to equipment in a rolling slot
        // use the gear table, and everything else uses the resource table.
        return GetGearSlotCategory(def.Id) is not ProficiencyGearCategory.None
            ? GearTrackBonus(level)
            : ResourceTrackBonus(level);
    }

    /// <summary>
    /// The tiers are checked from the top down, so each level matches only its highest reached
    /// tier, so each tier repeats the bonuses of the tiers below it.
    /// </summary>
    private static ProficiencyProductionBonus ResourceTrackBonus(int level) => level switch
    {
        >= MaxLevel => new ProficiencyProductionBonus(
            InputSkipChance: 0.30,
            OutputChanceBonus: 2 * 0.10,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= 99 => new ProficiencyProductionBonus(
            InputSkipChance: 0.30,
            OutputChanceBonus: 1 * 0.10,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= 75 => new ProficiencyProductionBonus(
            InputSkipChance: 1 * 0.10,
            OutputChanceBonus: 1 * 0.10,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= 50 => new ProficiencyProductionBonus(
            InputSkipChance: 1 * 0.10,
            OutputChanceBonus: 1 * 0.10,
            SpeedBonus: 0,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= 25 => new ProficiencyProductionBonus(
            InputSkipChance: 1 * 0.10,
            OutputChanceBonus: 0,
            SpeedBonus: 0,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        _ => new ProficiencyProductionBonus(0, 0, 0, 0, 0)
    };

    /// <summary>
    /// The gear track gives nothing below 50, unlike the resource track, which starts at 25.
    /// </summary>
    private static ProficiencyProductionBonus GearTrackBonus(int level) => level switch
    {
        >= 50 and < 75 => new ProficiencyProductionBonus(
            InputSkipChance: 1 * 0.10,
            OutputChanceBonus: 0,
            SpeedBonus: 0,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= 75 and < 99 => new ProficiencyProductionBonus(
            InputSkipChance: 1 * 0.10,
            OutputChanceBonus: 1 * 0.10,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= 99 and < MaxLevel => new ProficiencyProductionBonus(
            InputSkipChance: 0.30,
            OutputChanceBonus: 1 * 0.10,
            SpeedBonus: 2 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        >= MaxLevel => new ProficiencyProductionBonus(
            InputSkipChance: 0.30,
            OutputChanceBonus: 0.30,
            SpeedBonus: 2 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        _ => new ProficiencyProductionBonus(0, 0, 0, 0, 0)
    };

    private static ProficiencyProductionBonus PrayerBonus(int level) => level switch
    {
        >= MaxLevel => new ProficiencyProductionBonus(
            InputSkipChance: 0,
            OutputChanceBonus: 0.05,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 1 * 0.10),
        >= 99 => new ProficiencyProductionBonus(
            InputSkipChance: 0,
            OutputChanceBonus: 0,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 1 * 0.10),
        >= 75 => new ProficiencyProductionBonus(
            InputSkipChance: 0,
            OutputChanceBonus: 0,
            SpeedBonus: 1 * 0.10,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0.05),
        >= 50 => new ProficiencyProductionBonus(
            InputSkipChance: 0,
            OutputChanceBonus: 0,
            SpeedBonus: 0.05,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0.05),
        >= 25 => new ProficiencyProductionBonus(
            InputSkipChance: 0,
            OutputChanceBonus: 0,
            SpeedBonus: 0.05,
            FireSecondsBonus: 0,
            PrayerDrainReductionBonus: 0),
        _ => new ProficiencyProductionBonus(0, 0, 0, 0, 0)
    };
}
