namespace Solretec.Core.Events;

/// <summary>
/// A quest was turned in.
/// </summary>
public sealed record QuestTurnedInEvent(Guid PlayerId, string QuestId) : IGameEvent;
