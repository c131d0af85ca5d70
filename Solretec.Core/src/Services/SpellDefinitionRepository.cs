using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

/// <summary>
/// Implementace <see cref="ISpellDefinitionRepository"/> — indexuje <see cref="ContentDatabase.Spells"/> podle Id.
/// </summary>
public sealed class SpellDefinitionRepository : ISpellDefinitionRepository
{
    /// <summary>
    /// ToDictionary throws on a duplicate Id, so repeated spells fail when the repository is built.
    /// </summary>
    private readonly Dictionary<string, SpellDef> _index =
        ContentDatabase.Spells.ToDictionary(s => s.Id);

    public SpellDef? GetById(string spellId) => _index.GetValueOrDefault(spellId);
}
