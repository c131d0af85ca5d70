/*
 * Collapses the player's and the enemy's separate style enums into the shared three-way
 * CombatStyleGroup that the triangle rules compare.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Combat;

public static class PlayerCombatStyleExtensions
{
    /// <summary>
    /// Every melee variant, and any value not listed, falls through to Melee.
    /// </summary>
    public static CombatStyleGroup ToGroup(this PlayerCombatStyle style)
        => style switch
        {
            PlayerCombatStyle.Ranged => CombatStyleGroup.Ranged,
            PlayerCombatStyle.Magic => CombatStyleGroup.Magic,
            _ => CombatStyleGroup.Melee
        };
}

public static class EnemyCombatStyleExtensions
{
    public static CombatStyleGroup ToGroup(this CombatStyle style)
        => style switch
        {
            CombatStyle.Ranged => CombatStyleGroup.Ranged,
            CombatStyle.Magic => CombatStyleGroup.Magic,
            _ => CombatStyleGroup.Melee
        };
}
