namespace Solretec.Core.Events;

/// <summary>
/// The player was caught thieving from the target.
/// </summary>
public sealed record ThievingCaughtEvent(Guid PlayerId, string TargetId) : IGameEvent;
