namespace Solretec.Core.Content.Models;

/// <summary>
/// The counter an achievement checks against its threshold (or, for QuestTurnedIn, its target).
/// </summary>
public enum AchievementMetric
{
    MonstersKilled,
    PlayerDeaths,
    TotalDamageDealt,
    SkillActionsPerformed,
    SkillLevel,
    QuestTurnedIn
}
