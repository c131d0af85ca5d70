/*
 * Looks up one enemy definition by enemy id; the result is nullable.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IEnemyDefinitionRepository
{
    EnemyDef? GetById(string enemyId);
}
