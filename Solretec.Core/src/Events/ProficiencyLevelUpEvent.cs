namespace Solretec.Core.Events;

/// <summary>
/// A proficiency track for one content id reached a new level.
/// </summary>
public sealed record ProficiencyLevelUpEvent(Guid PlayerId, string ContentId, int NewLevel) : IGameEvent;
