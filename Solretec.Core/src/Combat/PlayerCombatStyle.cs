namespace Solretec.Core.Combat;

/// <summary>
/// The player's attack style; the three melee styles map to CombatStyleGroup.Melee.
/// </summary>
public enum PlayerCombatStyle
{
    OffensiveMelee,
    StrengthMelee,
    DefensiveMelee,
    Ranged,
    Magic
}
