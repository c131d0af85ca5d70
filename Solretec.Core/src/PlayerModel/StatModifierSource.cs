namespace Solretec.Core.PlayerModel;

/// <summary>
/// What granted a stat modifier, so it can be removed with its source.
/// </summary>
public enum StatModifierSource
{
    Equipment,
    Potion,
    Prayer
}
