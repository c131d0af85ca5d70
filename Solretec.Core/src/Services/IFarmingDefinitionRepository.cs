/*
 * Farming herb definition lookup keyed by herb id, with nullable result.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IFarmingDefinitionRepository
{
    FarmingHerbDef? GetById(string herbId);
}
