namespace Solretec.Core.Events;

/// <summary>
/// A skill reached a new level.
/// </summary>
public sealed record LevelUpEvent(Guid PlayerId, string SkillId, int NewLevel) : IGameEvent;
