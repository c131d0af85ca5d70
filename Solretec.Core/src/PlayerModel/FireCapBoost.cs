namespace Solretec.Core.PlayerModel;

public sealed class FireCapBoost
{
    /// <summary>
    /// Hard ceiling on the combined fire-cap bonus. Stacking beyond
    /// this is wasted, so the per-boost math clamps the running total here.
    /// </summary>
    public static readonly TimeSpan MaxTotalBonus = TimeSpan.FromHours(20);

    public string Id { get; set; } = "";
    public string SourceId { get; set; } = "";

    /// <summary>
    /// Amount added to the base fire cap. E.g. 30 min = 30 minutes extra fuel budget.
    /// </summary>
    public TimeSpan Bonus { get; set; }

    /// <summary>
    /// Expiry time. <c>null</c> means permanent.
    /// </summary>
    public DateTime? ExpiresAt { get; set; }

    /// <summary>
    /// Sums all non-expired fire-cap boosts, clamped to <see cref="MaxTotalBonus"/>.
    /// </summary>
    public static TimeSpan TotalBonus(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        // Expiry is exclusive: a boost expiring exactly at now no longer counts. Permanent boosts
        // always count. With no boosts the sum is zero.
        TimeSpan sum = player.FireCapBoosts
            .Where(b => b.ExpiresAt is null || b.ExpiresAt > now)
            .Sum(b => b.Bonus.Ticks) is var ticks
                ? TimeSpan.FromTicks(ticks)
                : TimeSpan.Zero;

        // The clamp applies to the summed total, not to each boost. For example, 15h + 8h = 23h,
        // which returns 20h.
        return sum > MaxTotalBonus ? MaxTotalBonus : sum;
    }
}
