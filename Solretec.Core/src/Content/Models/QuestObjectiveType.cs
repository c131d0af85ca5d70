namespace Solretec.Core.Content.Models;

/// <summary>
/// What a quest objective checks.
/// </summary>
public enum QuestObjectiveType
{
    KillEnemy,
    CollectItem,
    ReachSkillLevel,
    HaveGold
}
