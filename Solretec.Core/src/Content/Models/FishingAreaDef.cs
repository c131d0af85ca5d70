namespace Solretec.Core.Content.Models;

/// <summary>
/// A fishing location the player can travel to: a level gate, a set of fish,
/// and a passive bonus block.
/// </summary>
public record FishingAreaDef(
    string Id,
    string DisplayName,
    int RequiredLevel,
    IReadOnlyList<FishingFishDef> Fish,
    FishingAreaBonus Bonus);
