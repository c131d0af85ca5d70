/*
 * Finds a consumable definition by item id, as a nullable result.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IConsumableDefinitionRepository
{
    ConsumableDef? GetById(string itemId);
}
