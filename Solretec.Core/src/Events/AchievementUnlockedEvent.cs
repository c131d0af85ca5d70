namespace Solretec.Core.Events;

/// <summary>
/// A player earned a new achievement.
/// </summary>
public sealed record AchievementUnlockedEvent(Guid PlayerId, string AchievementId) : IGameEvent;
