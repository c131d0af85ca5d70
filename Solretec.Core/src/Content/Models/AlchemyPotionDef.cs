/*
 * Defines an alchemy potion as a record and exposes it to the activity system through explicit
 * IActivityDefinition members. Seconds become a duration, ingredients become inputs, and the
 * potion itself becomes the single output.
 */
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public sealed record AlchemyPotionDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    string? IconPath = null,
    IReadOnlyList<CraftingIngredient>? Ingredients = null)
    : IActivityDefinition
{
    /// <summary>
    /// For example, SecondsPerAction 2.5 gives a 2.5-second Duration.
    /// </summary>
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction => XpPerAction;
    /// <summary>
    /// Always Crafting, whatever SkillId holds.
    /// </summary>
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    /// <summary>
    /// Null Ingredients yields an empty list rather than null, and each access builds a new list.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        Ingredients?.Select(i => new ActivityInput(i.ItemId, i.Quantity)).ToList()
        ?? new List<ActivityInput>();

    /// <summary>
    /// The output item id is the potion's own Id.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs => new[] { new ActivityOutput(Id, 1, 1, 1.0) };
}
