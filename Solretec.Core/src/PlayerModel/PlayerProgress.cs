namespace Solretec.Core.PlayerModel;

public sealed class PlayerProgress
{
    /// <summary>
    /// A set, so unlocking the same zone twice leaves a single entry.
    /// </summary>
    public HashSet<string> UnlockedZones { get; set; } = new();
    public Dictionary<string, QuestProgress> Quests { get; set; } = new();

    /// <summary>
    /// Null until the player reaches a zone.
    /// </summary>
    public string? DeepestZoneReached { get; set; }

    /// <summary>
    /// Achievements the player has unlocked, mapped to the UTC instant each was unlocked.
    /// </summary>
    public Dictionary<string, DateTime> UnlockedAchievements { get; set; } = new();
}
