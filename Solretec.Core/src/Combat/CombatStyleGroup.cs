namespace Solretec.Core.Combat;

/// <summary>
/// The three groups of the combat triangle, shared by player and enemy styles.
/// </summary>
public enum CombatStyleGroup
{
    Melee,
    Ranged,
    Magic
}
