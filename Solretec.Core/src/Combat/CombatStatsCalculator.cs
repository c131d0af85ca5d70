/*
 * Turns base combat stats, a hitpoints level and timed modifiers into final combat stats.
 * Modifiers whose ExpiresAt is at or before now are dropped, while a null ExpiresAt never expires.
 * Each stat is seeded, then flat modifiers are added, then summed percent modifiers are multiplied
 * in, and most results are rounded to integers.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Combat;

public sealed class CombatStatsCalculator
{
    public EffectiveCombatStats Calculate(
        CombatStats stats,
        int hitpointsLevel,
        DateTime now)
    {
        ArgumentNullException.ThrowIfNull(stats);

        var modifiers = stats.Modifiers
            .Where(m => m.ExpiresAt is null || m.ExpiresAt.Value > now)
            .ToList();

        // Health comes only from the hitpoints level, ten per level, so level 25 gives 250 before
        // modifiers.
        var health = hitpointsLevel * 10.0;
        var values = new Dictionary<StatType, double>
        {
            [StatType.Health] = health,
            [StatType.AttackPower] = stats.Base.AttackPower,
            [StatType.Defense] = stats.Base.Defense,
            [StatType.CritChance] = stats.Base.CritChance,
            [StatType.CritDamage] = stats.Base.CritDamage,
            [StatType.Speed] = stats.Base.Speed,
            [StatType.RangedAttackPower] = 0,
            [StatType.MagicAttackPower] = 0
        };

        // 1. Apply Flat
        foreach (var modifier in modifiers.Where(m => m.Operation == ModifierOperation.Flat))
        {
            // A modifier must target one of the eight seeded stats, or the indexer throws
            // KeyNotFoundException.
            values[modifier.Stat] += modifier.Value;
        }

        // 2. Apply PercentAdditive (grouped by stat and summed)
        foreach (var (stat, totalBonus) in modifiers
            .Where(m => m.Operation == ModifierOperation.PercentAdditive)
            .GroupBy(m => m.Stat)
            .ToDictionary(g => g.Key, g => g.Sum(m => m.Value)))
        {
            // Percent bonuses add before multiplying rather than compounding: attack 20 with +5
            // flat, +10% and +20% gives 25 × 1.3 = 32.5.
            values[stat] *= 1.0 + totalBonus;
        }

        // Math.Round rounds halves to even, so 32.5 becomes 32; crit chance and crit damage are
        // left fractional.
        return new EffectiveCombatStats(
            Health: (int)Math.Round(values[StatType.Health]),
            AttackPower: (int)Math.Round(values[StatType.AttackPower]),
            Defense: (int)Math.Round(values[StatType.Defense]),
            CritChance: values[StatType.CritChance],
            CritDamage: values[StatType.CritDamage],
            Speed: (int)Math.Round(values[StatType.Speed]),
            RangedAttackPower: (int)Math.Round(values[StatType.RangedAttackPower]),
            MagicAttackPower: (int)Math.Round(values[StatType.MagicAttackPower]));
    }
}
