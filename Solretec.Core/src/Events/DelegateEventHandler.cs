/*
 * Wraps an Action taking player and event as an IGameEventHandler; Handle only forwards both
 * arguments to the delegate.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Events;

public sealed class DelegateEventHandler<TEvent> : IGameEventHandler<TEvent>
    where TEvent : IGameEvent
{
    private readonly Action<Player, TEvent> _action;

    public DelegateEventHandler(Action<Player, TEvent> action)
    {
        _action = action;
    }

    public void Handle(Player player, TEvent gameEvent)
    {
        _action(player, gameEvent);
    }
}
