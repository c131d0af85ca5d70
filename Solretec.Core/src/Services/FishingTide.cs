namespace Solretec.Core.Services;

/// <summary>
/// The tide of the fishing cycle; LowTide is the default with no modifier.
/// </summary>
public enum FishingTide
{
    LowTide,
    HighTide,
    SlackWater
}
