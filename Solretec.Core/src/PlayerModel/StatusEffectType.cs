namespace Solretec.Core.PlayerModel;

/// <summary>
/// A damage-over-time effect on a player or an enemy.
/// </summary>
public enum StatusEffectType
{
    Poisoned,
    Venomed,
    Burning,
    Bleeding
}
