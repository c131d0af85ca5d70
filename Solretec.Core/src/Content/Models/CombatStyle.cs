namespace Solretec.Core.Content.Models;

/// <summary>
/// An enemy's attack style.
/// </summary>
public enum CombatStyle
{
    Melee,
    Ranged,
    Magic
}
