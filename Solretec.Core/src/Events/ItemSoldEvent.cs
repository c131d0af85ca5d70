/*
 * Immutable event for an item a player sold: item id and amount, without source.
 */
namespace Solretec.Core.Events;

public sealed record ItemSoldEvent(
    Guid PlayerId,
    string ItemId,
    int Amount) : IGameEvent;
