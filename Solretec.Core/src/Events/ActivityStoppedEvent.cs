namespace Solretec.Core.Events;

/// <summary>
/// The current activity was stopped for the given reason.
/// </summary>
public sealed record ActivityStoppedEvent(Guid PlayerId, string ActivityId, ActivityStopReason Reason) : IGameEvent;
