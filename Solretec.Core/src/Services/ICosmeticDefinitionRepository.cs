/*
 * Cosmetic definition lookup keyed by item id, returning a nullable definition.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface ICosmeticDefinitionRepository
{
    CosmeticDef? GetById(string itemId);
}
