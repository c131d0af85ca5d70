/*
 * One quest's state, per-objective counters keyed by string, and optional start and completion
 * times; GetProgress counts State TurnedIn as done.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.PlayerModel;

public sealed class QuestProgress
{
    public QuestState State { get; set; }
    public Dictionary<string, int> ObjectiveCounters { get; set; } = new();
    public DateTime? StartedAt { get; set; }
    public DateTime? CompletedAt { get; set; }
}
