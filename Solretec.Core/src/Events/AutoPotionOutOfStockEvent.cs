namespace Solretec.Core.Events;

/// <summary>
/// Auto-potion wanted a potion but has no usable supply for it.
/// </summary>
public sealed record AutoPotionOutOfStockEvent(Guid PlayerId, string ItemId) : IGameEvent;
