namespace Solretec.Core.Content.Models;

/// <summary>
/// Grouping of achievements for display.
/// </summary>
public enum AchievementCategory
{
    Combat,
    Skills,
    Quests,
    General
}
