/*
 * Indexes ContentDatabase.Enemies by Id once per instance for GetById, which returns null for
 * unknown ids; All returns the source list itself, not the index.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solretec.Core.Services;

public sealed class EnemyDefinitionRepository : IEnemyDefinitionRepository
{
    /// <summary>
    /// A duplicate enemy Id makes ToDictionary throw at construction.
    /// </summary>
    private readonly Dictionary<string, EnemyDef> _index =
        ContentDatabase.Enemies.ToDictionary(e => e.Id);

    public IReadOnlyList<EnemyDef> All => ContentDatabase.Enemies;

    public EnemyDef? GetById(string enemyId) =>
        _index.TryGetValue(enemyId, out var d) ? d : null;
}
