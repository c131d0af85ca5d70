namespace Solretec.Core.Combat
{
    /// <summary>
    /// Represents the final combat statistics of a combatant.
    /// </summary>
    /// <param name="Health">Maximum health points.</param>
    /// <param name="AttackPower">General offensive power.</param>
    /// <param name="Defense">Damage mitigation value.</param>
    /// <param name="CritChance">Probability of landing a critical hit (0.0-1.0).</param>
    /// <param name="CritDamage">Damage multiplier applied on critical hits.</param>
    /// <param name="Speed">Speed of the combatant.</param>
    /// <param name="RangedAttackPower">Offensive power used for ranged attacks.</param>
    /// <param name="MagicAttackPower">Offensive power used for magic attacks.</param>
    public sealed record EffectiveCombatStats(
        int Health,
        int AttackPower,
        int Defense,
        double CritChance,
        double CritDamage,
        int Speed,
        int RangedAttackPower,
        int MagicAttackPower);
}
