namespace Solretec.Core.Content.Models;

/// <summary>
/// Passive modifiers bundled with a fishing area. We resolve these as plain
/// factors, but store them as bonus fractions (0 = no bonus, 0.10 = +10%) so
/// they're easier to author and read:
///   * SpeedBonus        — +fraction of action speed (faster ticks)
///   * OutputChanceBonus — +fraction of independent item proc chance
///   * XpBonus           — +fraction of XP on each successful action
///   * UniqueChanceBonus — independent flat chance to also yield a unique
/// </summary>
public sealed record FishingAreaBonus(
    double SpeedBonus        = 0.0,
    double OutputChanceBonus = 0.0,
    double XpBonus           = 0.0,
    double UniqueChanceBonus = 0.0);
