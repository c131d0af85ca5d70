/*
 * Equipment definition lookup keyed by item id; the result may be null.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IEquipmentDefinitionRepository
{
    EquipmentDef? GetById(string itemId);
}
