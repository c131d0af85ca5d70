/*
 * Holds tuning for one fireable log and exposes it through explicit IActivityDefinition members
 * classed as crafting; unlike the herb definition it lists the log itself as input and passes
 * FireSecondsGranted through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// Designer-authored tuning for a single fireable log.
/// </summary>
public sealed record FiremakingLogDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    IReadOnlyList<DropEntry> LootTable,
    double FireSecondsGranted,
    string? IconPath = null) : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);

    long IActivityDefinition.XpPerAction => XpPerAction;

    ActivityCategory IActivityDefinition.Category => ActivityCategory.Crafting;

    double IActivityDefinition.FireSecondsGranted => FireSecondsGranted;

    /// <summary>
    /// The log's own Id is the single input item, paired with the value 1.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs =>
        [new ActivityInput(Id, 1)];

    /// <summary>
    /// Loot entries become outputs the same way as for herbs, rebuilt as a new list on every
    /// access.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [.. LootTable.Select(d => new ActivityOutput(d.ItemId, d.MinQty, d.MaxQty, d.Chance))];
}
