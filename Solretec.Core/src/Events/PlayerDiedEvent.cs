namespace Solretec.Core.Events;

/// <summary>
/// The player was killed by the given enemy.
/// </summary>
public sealed record PlayerDiedEvent(Guid PlayerId, string EnemyId) : IGameEvent;
