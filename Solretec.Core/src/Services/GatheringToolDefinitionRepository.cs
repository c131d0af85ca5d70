/*
 * Indexes gathering tool definitions from the content database by skill and by item id.
 */
namespace Solretec.Core.Services;

using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

public sealed class GatheringToolDefinitionRepository : IGatheringToolDefinitionRepository
{
    private readonly ILookup<string, GatheringToolDef> _bySkill = ContentDatabase.GatheringTools.ToLookup(t => t.SkillId);
    private readonly Dictionary<string, GatheringToolDef> _byItemId =
        ContentDatabase.GatheringTools.ToDictionary(t => t.ItemId);

    /// <summary>
    /// An unknown skill gives an empty list, because a lookup returns an empty group for a missing
    /// key.
    /// </summary>
    public IReadOnlyList<GatheringToolDef> GetBySkill(string skillId) => _bySkill[skillId].ToList();

    /// <summary>
    /// Returns null for an unknown item id.
    /// </summary>
    public GatheringToolDef? GetByItemId(string itemId)
        => _byItemId.GetValueOrDefault(itemId);
}
