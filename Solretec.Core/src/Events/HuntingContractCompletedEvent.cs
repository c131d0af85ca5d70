namespace Solretec.Core.Events;

/// <summary>
/// A hunting contract has just been completed.
/// </summary>
public sealed record HuntingContractCompletedEvent(Guid PlayerId, string AreaId, string EnemyId) : IGameEvent;
