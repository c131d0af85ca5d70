namespace Solretec.Core.Events;

/// <summary>
/// A herb was planted in a farming patch.
/// </summary>
public sealed record HerbPlantedEvent(Guid PlayerId, string PatchId, string HerbId) : IGameEvent;
