/*
 * Woodcutting tree data that doubles as a gathering activity definition, exposing its fields
 * through explicit interface members with no inputs.
 */
using Solretec.Core.Activities;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public sealed record WoodcuttingTreeDef(
    string Id, string SkillId, string DisplayName,
    int RequiredLevel, int XpPerAction, double SecondsPerAction,
    Rarity Rarity, IReadOnlyList<DropEntry> LootTable) : IActivityDefinition
{
    TimeSpan IActivityDefinition.Duration => TimeSpan.FromSeconds(SecondsPerAction);
    long IActivityDefinition.XpPerAction => XpPerAction;
    ActivityCategory IActivityDefinition.Category => ActivityCategory.Gathering;
    IReadOnlyList<ActivityInput> IActivityDefinition.Inputs => Array.Empty<ActivityInput>();
    /// <summary>
    /// Builds a new list on each access, copying every loot entry's item, quantity range and chance
    /// into an output.
    /// </summary>
    IReadOnlyList<ActivityOutput> IActivityDefinition.Outputs =>
        LootTable.Select(d => new ActivityOutput(d.ItemId, d.MinQty, d.MaxQty, d.Chance)).ToList();
}
