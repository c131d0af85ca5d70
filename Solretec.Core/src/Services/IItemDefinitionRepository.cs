/*
 * Item definition lookup keyed by item id, with a nullable result.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IItemDefinitionRepository
{
    ItemDef? GetById(string itemId);
}
