using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// One recipe the player can pick at a smelter. The level/xp/seconds/ingredient
/// numbers are content data; C# just reads them.
///
/// Single-output by design — if a recipe ever needs both bars and
/// slag, split into two recipes. Keeps the activity's payload
/// scalar instead of multi-output, which keeps the tick-loop math
/// honest.
/// </summary>
public sealed record SmeltingRecipeDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    IReadOnlyList<CraftingIngredient> Ingredients
) : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    /// <summary>
    /// Rebuilt as a new list on every read, with one input per ingredient in the same order and
    /// quantity. An empty ingredient list means the action consumes nothing.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        Ingredients.Select(i => new ActivityInput(i.ItemId, i.Quantity)).ToList();

    /// <summary>
    /// The product's item id is the recipe's own Id.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [new ActivityOutput(Id, 1, 1, 1.0)];
}
