/*
 * Immutable event for gold a player gained, with a long amount and source text.
 */
namespace Solretec.Core.Events;

public sealed record GoldGainedEvent(
    Guid PlayerId,
    long Amount,
    string Source) : IGameEvent;
