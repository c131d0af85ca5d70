/*
 * Encodes the cycle Melee beats Ranged, Ranged beats Magic, Magic beats Melee. Beats alone drives
 * the hit-chance multiplier, while Counters and CounteredBy restate the same cycle as separate
 * tables that must be kept in step with it.
 */
namespace Solretec.Core.Combat;

public static class CombatTriangleRules
{
    public const double AdvantageMultiplier = 1.15;
    public const double DisadvantageMultiplier = 0.85;

    /// <summary>Multiplier applied to the attacker's hit chance against the defender (Melee → Ranged → Magic → Melee).</summary>
    public static double HitChanceMultiplier(CombatStyleGroup attacker, CombatStyleGroup defender)
    {
        // Melee against Ranged gives 1.15, Ranged against Melee gives 0.85, and the same group on
        // both sides gives 1.0.
        if (Beats(attacker, defender))
            return AdvantageMultiplier;

        if (Beats(defender, attacker))
            return DisadvantageMultiplier;

        return 1.0;
    }

    /// <summary>
    /// Returns the group that beats the given one; an unknown value comes back unchanged.
    /// </summary>
    public static CombatStyleGroup CounteredBy(CombatStyleGroup style)
        => style switch
        {
            CombatStyleGroup.Melee => CombatStyleGroup.Magic,
            CombatStyleGroup.Ranged => CombatStyleGroup.Melee,
            CombatStyleGroup.Magic => CombatStyleGroup.Ranged,
            _ => style
        };

    /// <summary>
    /// Returns the group the given one beats, the inverse of CounteredBy.
    /// </summary>
    public static CombatStyleGroup Counters(CombatStyleGroup style)
        => style switch
        {
            CombatStyleGroup.Melee => CombatStyleGroup.Ranged,
            CombatStyleGroup.Ranged => CombatStyleGroup.Magic,
            CombatStyleGroup.Magic => CombatStyleGroup.Melee,
            _ => style
        };

    private static bool Beats(CombatStyleGroup a, CombatStyleGroup b)
        => (a, b) switch
        {
            (CombatStyleGroup.Melee, CombatStyleGroup.Ranged) => true,
            (CombatStyleGroup.Ranged, CombatStyleGroup.Magic) => true,
            (CombatStyleGroup.Magic, CombatStyleGroup.Melee) => true,
            _ => false
        };
}
