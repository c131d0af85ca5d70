using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// One fletchable item. Loaded from definitions; the runner consumes
/// <see cref="Ingredients"/> as inputs and yields <see cref="OutputQuantity"/>
/// x this item id as the output.
/// </summary>
public sealed record FletchingItemDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    string? IconPath                       = null,
    IReadOnlyList<CraftingIngredient>? Ingredients = null,
    int OutputQuantity                     = 1)
    : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration      => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction       => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    /// <summary>
    /// Null Ingredients yields an empty list instead of null, so the runner can iterate inputs
    /// without checking.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        Ingredients?.Select(i => new ActivityInput(i.ItemId, i.Quantity)).ToList()
        ?? new List<ActivityInput>();

    /// <summary>
    /// Always produces this item's own id at a fixed quantity with chance 1.0. For example,
    /// OutputQuantity 15 yields exactly 15 per action.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        new[] { new ActivityOutput(Id, OutputQuantity, OutputQuantity, 1.0) };
}
