using Solretec.Core.PlayerModel;

namespace Solretec.Core.Events;

/// <summary>
/// Dispatches game events to the handlers registered for each event type.
/// </summary>
public sealed class GameEventDispatcher
{
    /// <summary>
    /// Each handler is kept beside its typed invoker so Unregister can match it by reference.
    /// Registering the same handler twice adds two entries.
    /// </summary>
    private readonly Dictionary<Type, List<(object Handler, Action<Player, IGameEvent> Invoker)>> _handlers = [];
    private int _depth;

    /// <summary>
    /// Registers a typed event handler.
    /// </summary>
    public void Register<TEvent>(IGameEventHandler<TEvent> handler)
        where TEvent : IGameEvent
    {
        var key = typeof(TEvent);
        if (!_handlers.TryGetValue(key, out var list))
        {
            list = [];
            _handlers[key] = list;
        }

        list.Add((handler, (player, ev) => handler.Handle(player, (TEvent)ev)));
    }

    /// <summary>
    /// Unregisters a previously registered handler.
    /// </summary>
    public void Unregister<TEvent>(IGameEventHandler<TEvent> handler)
        where TEvent : IGameEvent
    {
        if (_handlers.TryGetValue(typeof(TEvent), out var list))
            list.RemoveAll(h => ReferenceEquals(h.Handler, handler));
    }

    /// <summary>
    /// Dispatches an event to all handlers registered for its concrete type.
    /// </summary>
    /// <exception cref="InvalidOperationException">Dispatch nesting exceeds 10 levels.</exception>
    public void Dispatch(Player player, IGameEvent gameEvent)
    {
        ArgumentNullException.ThrowIfNull(gameEvent);

        // Counts Dispatch calls nested inside handlers. The increment is undone here because the
        // finally block has not been entered yet.
        if (++_depth > 10)
        {
            _depth--;
            throw new InvalidOperationException("GameEventDispatcher: event dispatch depth exceeded 10.");
        }

        try
        {
            // Matches the runtime type exactly, so handlers registered for a base or interface
            // type never fire.
            if (_handlers.TryGetValue(gameEvent.GetType(), out var list))
            {
                foreach (var entry in list)
                    entry.Invoker(player, gameEvent);
            }
        }
        finally
        {
            _depth--;
        }
    }

    /// <summary>
    /// Dispatches the events queued on the player’s <see cref="Player.Events"/> list,
    /// clearing the queue before each pass, until no events remain.
    /// </summary>
    public void FlushEvents(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        while (player.Events.Count > 0)
        {
            // Copy, then clear, so events that handlers queue run in the next pass instead of
            // changing the list being enumerated.
            var snapshot = player.Events.ToList();
            player.Events.Clear();
            foreach (var ev in snapshot)
                Dispatch(player, ev);
        }
    }
}
