namespace Solretec.Core.Events;

/// <summary>
/// A companion's skill reached a new level.
/// </summary>
public sealed record CompanionLevelUpEvent(Guid PlayerId, string SkillId, int NewLevel) : IGameEvent;
