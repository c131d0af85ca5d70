namespace Solretec.Core.Events;

/// <summary>
/// The player took damage from the given source (an enemy or a status effect's source).
/// </summary>
public sealed record DamageTakenEvent(Guid PlayerId, string EnemyId, int Damage) : IGameEvent;
