namespace Solretec.Core.Content.Models;

/// <summary>
/// A quest's progress; NotStarted is the zero default of a new QuestProgress.
/// </summary>
public enum QuestState
{
    NotStarted,
    InProgress,
    TurnedIn
}
