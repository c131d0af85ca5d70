namespace Solretec.Core.Events;

/// <summary>
/// The player hit an enemy for the given damage.
/// </summary>
public sealed record DamageDealtEvent(Guid PlayerId, string EnemyId, int Damage) : IGameEvent;
