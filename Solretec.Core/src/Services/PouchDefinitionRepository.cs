using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

/// <summary>
/// Indexes <see cref="ContentDatabase.Pouches"/> by ItemId; a duplicate ItemId makes ToDictionary
/// throw at construction.
/// </summary>
public sealed class PouchDefinitionRepository : IPouchDefinitionRepository
{
    private readonly Dictionary<string, PouchDef> _index =
        ContentDatabase.Pouches.ToDictionary(p => p.ItemId);

    public PouchDef? GetByItemId(string itemId) => _index.GetValueOrDefault(itemId);
}
