/*
 * Looks up item definitions by id in a dictionary built once from ContentDatabase.Items; unknown
 * ids give null.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

using Solretec.Core.Content;

public sealed class ItemDefinitionRepository : IItemDefinitionRepository
{
    private readonly Dictionary<string, ItemDef> _index =
        ContentDatabase.Items.ToDictionary(i => i.Id);

    public ItemDef? GetById(string itemId)
        => _index.TryGetValue(itemId, out var d) ? d : null;
}
