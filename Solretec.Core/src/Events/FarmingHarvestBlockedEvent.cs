namespace Solretec.Core.Events;

/// <summary>
/// A ripe patch could not be harvested because the inventory had no space.
/// </summary>
public sealed record FarmingHarvestBlockedEvent(Guid PlayerId, string PatchId, string HerbId) : IGameEvent;
