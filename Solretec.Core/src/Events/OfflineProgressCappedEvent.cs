namespace Solretec.Core.Events;

/// <summary>
/// Offline time exceeded the cap; only GrantedElapsed of ActualElapsed is replayed.
/// </summary>
public sealed record OfflineProgressCappedEvent(Guid PlayerId, TimeSpan ActualElapsed, TimeSpan GrantedElapsed) : IGameEvent;
