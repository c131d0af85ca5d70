using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// Content definition for a buryable offering in the Devotion skill (bone / ash / dragonbone etc.).
/// </summary>
/// <param name="Id">Stable content id (kebab-case). e.g. "bones", "dragonbones".</param>
/// <param name="SkillId">Id of the skill this offering trains.</param>
/// <param name="DisplayName">Player-facing name.</param>
/// <param name="RequiredLevel">Devotion level required before this bone is unlocked.</param>
/// <param name="XpPerAction">XP awarded per bury.</param>
/// <param name="SecondsPerAction">Wall-clock seconds per bury at Speed=1.</param>
/// <param name="Rarity">Drives the icon tile border colour.</param>
/// <param name="IconPath">Optional path to a board-game icon image.</param>
public sealed record PrayerBoneDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    string? IconPath = null) : IActivityDefinition
{
    /// <summary>
    /// A SecondsPerAction of 1.5 gives a 1.5-second bury at Speed=1.
    /// </summary>
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    /// <summary>
    /// The int XP widens to the interface's long.
    /// </summary>
    long IActivityDefinition.XpPerAction => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    /// <summary>
    /// Each bury consumes one unit of the item whose id equals this definition's Id, so the
    /// offering's content id must also be its inventory item id.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs
        => [new ActivityInput(ItemId: Id, Amount: 1)];

    /// <summary>
    /// Burying yields nothing but XP.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs
        => Array.Empty<ActivityOutput>();
}
