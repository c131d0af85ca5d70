namespace Solretec.Core.Events;

/// <summary>
/// Auto-renew for the given area has been stopped.
/// </summary>
public sealed record HuntingAutoRenewStoppedEvent(Guid PlayerId, string AreaId) : IGameEvent;
