/*
 * Indexes ContentDatabase.Consumables by ItemId once per instance, so GetById is a single
 * dictionary lookup that returns null for unknown ids.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solretec.Core.Services;

public sealed class ConsumableDefinitionRepository : IConsumableDefinitionRepository
{
    /// <summary>
    /// Two consumables sharing an ItemId make ToDictionary throw at construction.
    /// </summary>
    private readonly Dictionary<string, ConsumableDef> _index =
        ContentDatabase.Consumables.ToDictionary(c => c.ItemId);

    public ConsumableDef? GetById(string itemId) =>
        _index.TryGetValue(itemId, out var d) ? d : null;
}
