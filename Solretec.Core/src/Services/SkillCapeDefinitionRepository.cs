using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

/// <summary>
/// Implementace <see cref="ISkillCapeDefinitionRepository"/> — indexuje <see cref="ContentDatabase.SkillCapes"/> podle <see cref="SkillCapeDef.ItemId"/>.
/// </summary>
public sealed class SkillCapeDefinitionRepository : ISkillCapeDefinitionRepository
{
    /// <summary>
    /// ToDictionary throws on a duplicate ItemId, so repeated capes fail when the repository is
    /// built.
    /// </summary>
    private readonly Dictionary<string, SkillCapeDef> _index =
        ContentDatabase.SkillCapes.ToDictionary(c => c.ItemId);

    public SkillCapeDef? GetByItemId(string itemId) => _index.GetValueOrDefault(itemId);
}
