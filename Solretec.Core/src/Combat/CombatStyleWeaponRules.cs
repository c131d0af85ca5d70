/*
 * Checks whether an equipped weapon id fits a player combat style by its suffix, and gives
 * matching wording for messages.
 */
namespace Solretec.Core.Combat;

public static class CombatStyleWeaponRules
{
    /// <summary>True when the equipped weapon is consistent with the chosen style (including path prefixes).</summary>
    public static bool Matches(PlayerCombatStyle style, string? equippedWeaponId)
    {
        if (style is PlayerCombatStyle.OffensiveMelee or PlayerCombatStyle.StrengthMelee or PlayerCombatStyle.DefensiveMelee)
        {
            // Melee styles accept fighting with nothing equipped, but any equipped weapon must end
            // in "_sword".
            if (string.IsNullOrEmpty(equippedWeaponId))
                return true;

            return equippedWeaponId.EndsWith("_sword", StringComparison.Ordinal);
        }

        // Ranged and Magic need a weapon, so a missing id fails.
        if (string.IsNullOrEmpty(equippedWeaponId))
            return false;

        // Suffix checks are ordinal and case-sensitive: "oak_crossbow" fits Ranged, "Oak_Staff"
        // does not fit Magic.
        return style switch
        {
            PlayerCombatStyle.Ranged =>
                equippedWeaponId.EndsWith("_bow", StringComparison.Ordinal)
                || equippedWeaponId.EndsWith("_crossbow", StringComparison.Ordinal),
            PlayerCombatStyle.Magic => equippedWeaponId.EndsWith("_staff", StringComparison.Ordinal),
            _ => false
        };
    }

    /// <summary>
    /// Labels mirror the suffixes Matches accepts, so the two should change together.
    /// </summary>
    public static string RequiredWeaponLabel(PlayerCombatStyle style)
        => style switch
        {
            PlayerCombatStyle.OffensiveMelee or PlayerCombatStyle.StrengthMelee or PlayerCombatStyle.DefensiveMelee => "a sword",
            PlayerCombatStyle.Ranged => "a bow or crossbow",
            PlayerCombatStyle.Magic => "a staff",
            _ => "a different weapon"
        };
}
