/*
 * Gathering tool definitions: the tools listed for a skill, or one by item id.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IGatheringToolDefinitionRepository
{
    IReadOnlyList<GatheringToolDef> GetBySkill(string skillId);
    GatheringToolDef? GetByItemId(string itemId);
}
