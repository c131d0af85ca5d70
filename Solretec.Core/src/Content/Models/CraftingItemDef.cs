/*
 * Describes one craftable item and exposes it through the activity interface. Seconds per action
 * become a TimeSpan duration, ingredients become activity inputs, and the item itself is the only
 * output, exactly one per action at full chance.
 */
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public sealed record CraftingItemDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    string? IconPath = null,
    IReadOnlyList<CraftingIngredient>? Ingredients = null) : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction => XpPerAction;

    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    /// <summary>
    /// A null ingredient list gives an empty input list, and each read builds a new list.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        Ingredients?.Select(i => new ActivityInput(i.ItemId, i.Quantity)).ToList()
        ?? new List<ActivityInput>();

    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [new ActivityOutput(Id, MinAmount: 1, MaxAmount: 1, Chance: 1.0)];
}
