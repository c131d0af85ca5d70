using Solretec.Core.PlayerModel;

namespace Solretec.Core.Events;

/// <summary>
/// Handles one event type for a player.
/// </summary>
public interface IGameEventHandler<in TEvent>
    where TEvent : IGameEvent
{
    void Handle(Player player, TEvent gameEvent);
}
