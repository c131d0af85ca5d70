namespace Solretec.Core.Content.Models;

/// <summary>
/// A playable combat spell with its level requirement, rune cost and
/// damage multiplier.
///
/// DisplayName, IconPath and Description are optional so the content
/// can ship with just an id and a few numbers.
/// </summary>
public sealed record SpellDef(
    string Id,
    string? DisplayName,
    int RequiredLevel,
    IReadOnlyList<CraftingIngredient> RuneCost,
    double DamageMultiplier = 1.0,
    string? IconPath = null,
    string? Description = ""
);
