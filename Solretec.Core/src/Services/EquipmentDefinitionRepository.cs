/*
 * Indexes ContentDatabase.EquipmentDefs by ItemId once per instance, so GetById is one dictionary
 * lookup that returns null for unknown ids.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solretec.Core.Services;

public sealed class EquipmentDefinitionRepository : IEquipmentDefinitionRepository
{
    /// <summary>
    /// A duplicate ItemId makes ToDictionary throw at construction.
    /// </summary>
    private readonly Dictionary<string, EquipmentDef> _index =
        ContentDatabase.EquipmentDefs.ToDictionary(e => e.ItemId);

    public EquipmentDef? GetById(string itemId) =>
        _index.TryGetValue(itemId, out var d) ? d : null;
}
