/*
 * Immutable event for an overflowed item, with player, item id, amount and source.
 */
namespace Solretec.Core.Events;

public sealed record ItemOverflowedEvent(
    Guid PlayerId,
    string ItemId,
    int Amount,
    string Source) : IGameEvent;
