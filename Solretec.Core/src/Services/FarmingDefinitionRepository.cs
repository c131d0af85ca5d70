/*
 * Looks up farming herb definitions by id, using an index built once per instance from the content
 * database.
 */
namespace Solretec.Core.Services;

using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

public sealed class FarmingDefinitionRepository : IFarmingDefinitionRepository
{
    /// <summary>
    /// ToDictionary throws if two herbs share an id.
    /// </summary>
    private readonly Dictionary<string, FarmingHerbDef> _index =
        ContentDatabase.FarmingHerbs.ToDictionary(h => h.Id);

    public FarmingHerbDef? GetById(string herbId)
        => _index.TryGetValue(herbId, out var herb) ? herb : null;
}
