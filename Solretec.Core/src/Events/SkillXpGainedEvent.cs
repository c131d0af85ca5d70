namespace Solretec.Core.Events;

/// <summary>
/// A skill gained XP; carries no amount, so handlers count events.
/// </summary>
public sealed record SkillXpGainedEvent(Guid PlayerId, string SkillId) : IGameEvent;
