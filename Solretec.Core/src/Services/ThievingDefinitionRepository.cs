/*
 * Looks up thieving target definitions by Id, using an index built from the content database.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public sealed class ThievingDefinitionRepository : IThievingDefinitionRepository
{
    /// <summary>
    /// ToDictionary throws if two targets share an Id.
    /// </summary>
    private readonly Dictionary<string, ThievingTargetDef> _index =
        ContentDatabase.ThievingTargets.ToDictionary(t => t.Id);

    public ThievingTargetDef? GetById(string targetId) =>
        _index.TryGetValue(targetId, out var def) ? def : null;
}
