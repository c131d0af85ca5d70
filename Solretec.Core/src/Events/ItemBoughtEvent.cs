/*
 * Immutable event for an item a player bought: item id and amount, without source.
 */
namespace Solretec.Core.Events;

public sealed record ItemBoughtEvent(
    Guid PlayerId,
    string ItemId,
    int Amount) : IGameEvent;
