/*
 * Indexes ContentDatabase.Cosmetics by ItemId once per instance, so GetById is one dictionary
 * lookup that returns null for unknown ids.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solretec.Core.Services;

public sealed class CosmeticDefinitionRepository : ICosmeticDefinitionRepository
{
    /// <summary>
    /// A duplicate ItemId makes ToDictionary throw at construction.
    /// </summary>
    private readonly Dictionary<string, CosmeticDef> _index =
        ContentDatabase.Cosmetics.ToDictionary(c => c.ItemId);

    public CosmeticDef? GetById(string itemId) =>
        _index.TryGetValue(itemId, out var d) ? d : null;
}
