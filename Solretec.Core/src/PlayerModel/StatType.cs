namespace Solretec.Core.PlayerModel;

/// <summary>
/// Combat stats a modifier can change; CombatStatsCalculator seeds exactly these keys.
/// </summary>
public enum StatType
{
    Health,
    AttackPower,
    Defense,
    CritChance,
    CritDamage,
    Speed,
    RangedAttackPower,
    MagicAttackPower
}
