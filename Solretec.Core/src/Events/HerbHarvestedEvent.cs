namespace Solretec.Core.Events;

/// <summary>
/// A farming patch was harvested.
/// </summary>
public sealed record HerbHarvestedEvent(Guid PlayerId, string PatchId, string HerbId) : IGameEvent;
