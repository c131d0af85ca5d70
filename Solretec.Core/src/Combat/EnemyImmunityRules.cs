/*
 * Decides whether an enemy ignores the damage type of the player's chosen style, and names that
 * type; any style other than Ranged or Magic counts as Melee.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Combat;

public static class EnemyImmunityRules
{
    /// <summary>True when the enemy takes no damage from this damage type.</summary>
    public static bool IsImmune(EnemyDef enemy, PlayerCombatStyle style)
    {
        // A null enemy throws ArgumentNullException.
        ArgumentNullException.ThrowIfNull(enemy);

        return style switch
        {
            PlayerCombatStyle.Ranged => enemy.ImmuneToRanged,
            PlayerCombatStyle.Magic => enemy.ImmuneToMagic,
            _ => enemy.ImmuneToMelee
        };
    }

    public static string DamageTypeLabel(PlayerCombatStyle style)
        => style switch
        {
            PlayerCombatStyle.Ranged => "Ranged",
            PlayerCombatStyle.Magic => "Magic",
            _ => "Melee"
        };
}
