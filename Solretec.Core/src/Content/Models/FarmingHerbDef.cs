/*
 * Holds tuning for one farmable herb and exposes it through explicit IActivityDefinition members,
 * which turn seconds into a TimeSpan, widen XP to long, class the activity as gathering and map
 * loot entries to outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// Designer-authored tuning for a single farmable herb.
/// </summary>
public sealed record FarmingHerbDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    IReadOnlyList<DropEntry> LootTable) : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);

    long IActivityDefinition.XpPerAction => XpPerAction;

    ActivityCategory IActivityDefinition.Category => ActivityCategory.Gathering;

    /// <summary>
    /// Herbs consume nothing, so the input list is always empty.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs => Array.Empty<ActivityInput>();

    /// <summary>
    /// Builds a new list on every access, copying item ID, quantity range and chance from each drop
    /// entry.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        [.. LootTable.Select(d => new ActivityOutput(d.ItemId, d.MinQty, d.MaxQty, d.Chance))];
}
