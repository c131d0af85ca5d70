/*
 * Pouch definition lookup by item id; PouchDefinitionRepository backs it with a dictionary.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IPouchDefinitionRepository
{
    PouchDef? GetByItemId(string itemId);
}
