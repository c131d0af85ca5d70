namespace Solretec.Core.Events;

/// <summary>
/// Automation wanted to eat but has no usable food.
/// </summary>
public sealed record AutoEatOutOfFoodEvent(Guid PlayerId) : IGameEvent;
