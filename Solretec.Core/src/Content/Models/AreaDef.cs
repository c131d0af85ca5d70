/*
 * Immutable area data: description, recommended combat level, slayer level, spawn table and an
 * optional hunting target id that defaults to null.
 */
namespace Solretec.Core.Content.Models;

public record AreaDef(
    string Id,
    string DisplayName,
    string Description,
    int RecommendedCombatLevel,
    int SlayerLevelRequired,
    IReadOnlyList<MobSpawnEntry> SpawnTable,
    string? HuntingTargetEnemyId = null)
{

}
