using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// One item the player can smith. Bronze, steel, tools, armour — any
/// in-game craftable that the smithing skill teaches.
///
/// Ingredients default to null so an item can exist before its recipe
/// numbers are filled in; it then simply has no inputs.
/// </summary>
public sealed record SmithingItemDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    string? IconPath = null,
    IReadOnlyList<CraftingIngredient>? Ingredients = null
) : IActivityDefinition
{
    /// <summary>
    /// Fractional seconds carry through, so a SecondsPerAction of 2.4 gives a 2.4-second action.
    /// </summary>
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    /// <summary>
    /// Ingredients as ActivityInputs. Empty list when the item has no
    /// recipe wired yet.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        (Ingredients ?? Array.Empty<CraftingIngredient>())
        .Select(i => new ActivityInput(i.ItemId, i.Quantity))
        .ToList();

    /// <summary>
    /// The single output uses this item's Id as the product id, so the definition and the item it
    /// makes share one id.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [new ActivityOutput(Id, 1, 1, 1.0)];
}
