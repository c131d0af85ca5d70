/*
 * Defines an immutable tier record holding a minimum level, prefix and bonus.
 */
namespace Solretec.Core.Services;

/// <summary>
/// Record equality is by value, so tiers with identical fields compare equal.
/// </summary>
public sealed record CompanionTier(int MinLevel, string TierPrefix, double XpBonus);
