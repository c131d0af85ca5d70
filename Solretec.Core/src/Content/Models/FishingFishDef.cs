using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// A catchable fish within a fishing area. Rarity is informational only
/// (drives the UI badge); the catch itself uses the loot table's MinQty/MaxQty/Chance.
/// </summary>
public sealed record FishingFishDef(
    string Id,
    string SkillId,
    string DisplayName,
    int RequiredLevel,
    int XpPerAction,
    double SecondsPerAction,
    Rarity Rarity,
    IReadOnlyList<DropEntry> LootTable)
    : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration     => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction      => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Gathering;

    /// <summary>
    /// Gathering consumes nothing, so the runner always gets an empty input list.
    /// </summary>
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs => Array.Empty<ActivityInput>();

    /// <summary>
    /// Builds a new list on every read, one output per loot entry, keeping each entry's quantity
    /// range and chance.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        LootTable.Select(d => new ActivityOutput(d.ItemId, d.MinQty, d.MaxQty, d.Chance)).ToList();
}
