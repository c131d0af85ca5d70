/*
 * Immutable event for gold a player spent, with a long amount and source text.
 */
namespace Solretec.Core.Events;

public sealed record GoldSpentEvent(
    Guid PlayerId,
    long Amount,
    string Source) : IGameEvent;
