/*
 * Describes a cooking recipe that also serves as a crafting activity requiring fire, mapping its
 * seconds, XP and ingredients onto the activity interface's duration, XP, inputs and outputs.
 */
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public sealed record CookingRecipeDef(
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
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);

    long IActivityDefinition.XpPerAction => XpPerAction;

    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    bool IActivityDefinition.RequiresFire => true;

    /// <summary>
    /// When no ingredients are given, the input list is empty. A new list is built on each access.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        Ingredients?.Select(i => new ActivityInput(i.ItemId, i.Quantity)).ToList() ?? [];

    /// <summary>
    /// The recipe's own Id doubles as the output item id, so the recipe and its product share one
    /// identifier.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [new ActivityOutput(Id, 1, 1, 1.0)];
}
