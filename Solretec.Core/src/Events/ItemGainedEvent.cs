/*
 * Immutable event for an item a player gained, with item id, amount and source.
 */
namespace Solretec.Core.Events;

public sealed record ItemGainedEvent(
    Guid PlayerId,
    string ItemId,
    int Amount,
    string Source) : IGameEvent;
