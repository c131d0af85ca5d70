namespace Solretec.Core.PlayerModel;

/// <summary>
/// The player's own base stats plus the modifiers (gear, potions, prayers) stacked on them;
/// CombatStatsCalculator folds both into the effective stats.
/// </summary>
public sealed class CombatStats
{
    public BaseCombatStats Base { get; set; } = new();
    public List<StatModifier> Modifiers { get; set; } = new();
}
