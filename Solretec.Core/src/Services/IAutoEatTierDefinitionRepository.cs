/*
 * Finds the auto-eat tier definition for an item id; nullable result.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IAutoEatTierDefinitionRepository
{
    AutoEatTierDef? GetById(string itemId);
}
