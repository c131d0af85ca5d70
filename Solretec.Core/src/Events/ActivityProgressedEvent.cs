/*
 * Immutable event carrying a player's id, activity id, action count and activity category.
 */
using Solretec.Core.Activities;

namespace Solretec.Core.Events;

public sealed record ActivityProgressedEvent(
    Guid PlayerId,
    string ActivityId,
    int Actions,
    ActivityCategory Category) : IGameEvent;
