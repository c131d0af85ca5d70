namespace Solretec.Core.PlayerModel;

/// <summary>
/// How a modifier applies: all Flat amounts first, then the summed PercentAdditive ones.
/// </summary>
public enum ModifierOperation
{
    Flat,
    PercentAdditive
}
