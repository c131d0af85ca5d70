using System;
using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// A runecrafting rune in a tab (FORGE, ELDRITCH, NATURE, ...). Each rune
/// has a level gate, XP and time per action, and optional ingredients that
/// are consumed at craft time.
/// </summary>
public sealed record RunecraftingRuneDef(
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
    /// <summary>
    /// A SecondsPerAction of 2.5 gives a 2.5-second activity duration.
    /// </summary>
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;
    /// <summary>
    /// Null Ingredients gives an empty input list, and every read builds a new list.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        Ingredients?.Select(i => new ActivityInput(i.ItemId, i.Quantity)).ToList() ?? [];
    /// <summary>
    /// The crafted item's id is the rune's own Id.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [new ActivityOutput(Id, 1, 1, 1.0)];
}
