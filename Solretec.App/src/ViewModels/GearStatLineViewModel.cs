/*
 * Turns one stat's four numbers into display strings, with a short name for some stats and a
 * format chosen by the kind of stat.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One row of the Gear page's stats table: the base value, what gear and prayers add, and the total.</summary>
public sealed class GearStatLineViewModel(StatType stat, double baseValue, double gear, double prayer, double total)
{
    public string Name { get; } = stat switch
    {
        StatType.AttackPower => "Attack",
        StatType.CritChance => "Crit chance",
        StatType.CritDamage => "Crit damage",
        StatType.RangedAttackPower => "Ranged attack",
        StatType.MagicAttackPower => "Magic attack",
        _ => stat.ToString(),
    };

    public string Base { get; } = Format(stat, baseValue, false);
    public string Gear { get; } = Format(stat, gear, true);
    public string Prayer { get; } = Format(stat, prayer, true);
    public string Total { get; } = Format(stat, total, false);

    /// <summary>
    /// Crit chance is a fraction shown as a percent, crit damage is shown as a multiplier, and
    /// every other stat is a whole number. Only the signed Gear and Prayer columns get a plus, and
    /// only above zero, so 0.05 crit chance from gear reads "+5%" and a loss keeps its own minus.
    /// </summary>
    private static string Format(StatType stat, double value, bool signed)
    {
        var text = stat switch
        {
            StatType.CritChance => $"{value:0.#%}",
            StatType.CritDamage => $"{value:0.##}x",
            _ => $"{value:0}",
        };
        return signed && value > 0 ? "+" + text : text;
    }
}
