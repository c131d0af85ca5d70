using Solretec.Core.Services;

namespace Solretec.Core.Events;

/// <summary>
/// Advances active quests on each monster kill via <see cref="QuestService.RecordKill"/>.
/// </summary>
public sealed class QuestProgressHandler :
    IGameEventHandler<MonsterKilledEvent>
{
    private readonly QuestService _quests;

    public QuestProgressHandler(QuestService quests)
    {
        _quests = quests;
    }

    /// <summary>
    /// Only the enemy id is passed on; the player argument is not null-checked here.
    /// </summary>
    public void Handle(PlayerModel.Player player, MonsterKilledEvent gameEvent)
    {
        ArgumentNullException.ThrowIfNull(gameEvent);
        _quests.RecordKill(player, gameEvent.EnemyId);
    }
}
