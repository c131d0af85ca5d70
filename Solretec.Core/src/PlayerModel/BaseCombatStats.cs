namespace Solretec.Core.PlayerModel;

/// <summary>
/// Unarmed starting stats. Speed 0 gives the baseline attack interval; CritChance is a
/// probability and CritDamage the damage multiplier of a critical hit.
/// </summary>
public sealed class BaseCombatStats
{
    public int AttackPower { get; set; } = 5;
    public int Defense { get; set; } = 2;
    public double CritChance { get; set; } = 0.05;
    public double CritDamage { get; set; } = 1.5;
    public int Speed { get; set; }
}
