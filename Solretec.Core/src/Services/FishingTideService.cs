namespace Solretec.Core.Services;

using System;
using Solretec.Core.Content.Models;

/// <summary>
/// Rotates a global, time-based fishing tide every 20 minutes in a fixed low-tide →
/// high-tide → slack-water cycle (60 min total), applied on top of a fishing area's bonus
/// as a final adjustment.
/// <para>
/// The phase depends purely on wall-clock UTC — no per-player or per-zone state, nothing to
/// persist.
/// </para>
/// <para>
/// <list type="bullet">
///   <item><see cref="FishingTide.LowTide"/> — no modifier (default).</item>
///   <item><see cref="FishingTide.HighTide"/> — <see cref="HighTideMultiplier"/>× SpeedBonus,
///         OutputChanceBonus, XpBonus, and UniqueChanceBonus.</item>
///   <item><see cref="FishingTide.SlackWater"/> — UniqueChanceBonus only (+<see cref="SlackWaterUniqueChanceBonus"/>).</item>
/// </list>
/// </para>
/// </summary>
public static class FishingTideService
{
    public const double HighTideMultiplier = 1.5;
    public const double SlackWaterUniqueChanceBonus = 0.03;

    /// <summary>How long each tide lasts before rotating to the next.</summary>
    public static readonly TimeSpan SegmentDuration = TimeSpan.FromMinutes(20);

    /// <summary>Full low-tide → high-tide → slack-water cycle length.</summary>
    public static readonly TimeSpan CycleDuration = TimeSpan.FromMinutes(60);

    public static FishingTide GetCurrentTide(DateTime now)
    {
        // Time since the Unix epoch, sliced into the 3 × 20 = 60 min cycle.
        var positionInCycle = ((now.ToUniversalTime() - DateTime.UnixEpoch).Ticks % CycleDuration.Ticks)
                              / SegmentDuration.Ticks;
        // Times before the epoch give a negative remainder and fall into the default arm.
        return positionInCycle switch
        {
            0 => FishingTide.LowTide,
            1 => FishingTide.HighTide,
            _ => FishingTide.SlackWater,
        };
    }

    /// <summary>
    /// Exact time remaining until the current tide rotates to the next.
    /// </summary>
    public static TimeSpan GetTimeUntilNextTide(DateTime now)
    {
        var remainder = (now.ToUniversalTime() - DateTime.UnixEpoch).Ticks % SegmentDuration.Ticks;
        // Exactly on a boundary the remainder is zero, so a full 20 minutes is returned, never
        // zero.
        return TimeSpan.FromTicks(SegmentDuration.Ticks - remainder);
    }

    public static FishingAreaBonus ApplyTide(FishingAreaBonus baseBonus, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(baseBonus);
        var tide = GetCurrentTide(now);
        // Records are copied with with, so the caller's base bonus is never altered; for example,
        // a 0.2 speed bonus becomes 0.3 at high tide.
        return tide switch
        {
            FishingTide.HighTide => baseBonus with
            {
                SpeedBonus = baseBonus.SpeedBonus * HighTideMultiplier,
                OutputChanceBonus = baseBonus.OutputChanceBonus * HighTideMultiplier,
                XpBonus = baseBonus.XpBonus * HighTideMultiplier,
                UniqueChanceBonus = baseBonus.UniqueChanceBonus * HighTideMultiplier,
            },
            FishingTide.SlackWater => baseBonus with
            {
                UniqueChanceBonus = baseBonus.UniqueChanceBonus + SlackWaterUniqueChanceBonus,
            },
            _ => baseBonus,
        };
    }
}
