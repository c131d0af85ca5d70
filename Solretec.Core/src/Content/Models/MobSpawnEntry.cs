/*
 * Pairs a mob id with its integer spawn weight.
 */
namespace Solretec.Core.Content.Models;

public record MobSpawnEntry(string MobId, int SpawnWeight);
