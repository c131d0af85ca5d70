namespace Solretec.Core.PlayerModel;

public sealed class SkillSpeedBoost
{
    public string Id { get; set; } = "";
    public string SourceId { get; set; } = "";
    public string SkillId { get; set; } = "";

    /// <summary>
    /// Fraction subtracted from the action's tick period (e.g. 0.10 = 10% faster, 0.20 = 20% faster).
    /// </summary>
    public double Bonus { get; set; }

    /// <summary>
    /// Expiry time. <c>null</c> means permanent.
    /// </summary>
    public DateTime? ExpiresAt { get; set; }

    /// <summary>
    /// Sums the bonus from all non-expired boosts that target <paramref name="skillId"/>.
    /// </summary>
    public static double TotalBonus(Player player, string skillId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        // Boosts for the same skill add linearly with no cap, unlike FireCapBoost. For example,
        // two 0.10 boosts give 0.20. A boost expiring exactly at now counts as expired.
        return player.SkillSpeedBoosts
            .Where(b => b.SkillId == skillId && (b.ExpiresAt is null || b.ExpiresAt > now))
            .Sum(b => b.Bonus);
    }
}
