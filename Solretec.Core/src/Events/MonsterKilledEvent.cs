namespace Solretec.Core.Events;

/// <summary>
/// The player killed an enemy.
/// </summary>
public sealed record MonsterKilledEvent(Guid PlayerId, string EnemyId) : IGameEvent;
