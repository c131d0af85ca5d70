/*
 * Describes a mining node and presents it to generic activity code as a gathering activity.
 * Explicit interface members adapt its fields: seconds become a TimeSpan and integer XP widens to
 * long.
 */
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public sealed record MiningNodeDef(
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
    /// Mining consumes nothing.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs => [];
    /// <summary>
    /// Builds a fresh list on every access, copying each drop's item, quantity range and chance
    /// into an output.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        LootTable.Select(d => new ActivityOutput(d.ItemId, d.MinQty, d.MaxQty, d.Chance)).ToList();
}
