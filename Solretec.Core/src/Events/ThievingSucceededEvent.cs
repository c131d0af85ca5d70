namespace Solretec.Core.Events;

/// <summary>
/// A thieving attempt on the target succeeded.
/// </summary>
public sealed record ThievingSucceededEvent(Guid PlayerId, string TargetId) : IGameEvent;
