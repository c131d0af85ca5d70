namespace Solretec.Core.Events;

/// <summary>
/// An equipped pouch was used up.
/// </summary>
public sealed record PouchDepletedEvent(Guid PlayerId, string ItemId) : IGameEvent;
