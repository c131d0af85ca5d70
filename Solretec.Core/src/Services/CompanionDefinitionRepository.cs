/*
 * Indexes the ContentDatabase companions twice when the repository is built, once by item id and
 * once by skill id, so both lookups are a single dictionary hit that returns null for unknown ids.
 * ToDictionary throws if two companions share either key.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public sealed class CompanionDefinitionRepository : ICompanionDefinitionRepository
{
    private readonly Dictionary<string, CompanionDef> _byItemId =
        ContentDatabase.Companions.ToDictionary(c => c.ItemId);

    private readonly Dictionary<string, CompanionDef> _bySkillId =
        ContentDatabase.Companions.ToDictionary(c => c.SkillId);

    public CompanionDef? GetByItemId(string itemId) =>
        _byItemId.TryGetValue(itemId, out CompanionDef? c) ? c : null;

    public CompanionDef? GetBySkillId(string skillId) =>
        _bySkillId.TryGetValue(skillId, out CompanionDef? c) ? c : null;
}
