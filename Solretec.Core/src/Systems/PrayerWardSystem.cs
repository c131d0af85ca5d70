using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

/// <summary>
/// Tops up the player's active prayer ward once prayer points fall to the threshold percent
/// (the tier's fixed threshold, or else the player's chosen one), provided a ward tier is
/// selected, lit, and not yet expired.
/// </summary>
public sealed class PrayerWardSystem : IGameSystem
{
    private readonly PrayerService _prayer;

    public PrayerWardSystem(PrayerService prayer)
    {
        _prayer = prayer;
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        PrayerState ward = player.Prayer;
        // A tier of 0 or below, no expiry, or a lapsed ward all mean no top-up.
        if (ward.WardTier <= 0 || ward.WardExpiresAt is not { } expiresAt || expiresAt <= now) return;

        PrayerWardTierDef? tier = ContentDatabase.PrayerWardTiers.FirstOrDefault(t => t.Tier == ward.WardTier);
        if (tier is null) return;

        // A player with no prayer skill entry counts as level 1.
        int prayerLevel = player.Skills.All.TryGetValue("prayer", out SkillProgress? p) ? p.Level : 1;
        int maxPoints = PrayerService.MaxPoints(prayerLevel);
        // A non-positive maximum would break the percentage below.
        if (maxPoints <= 0) return;

        // A tier's fixed threshold overrides the player's chosen threshold.
        double thresholdPercent = tier.FixedThresholdPercent ?? ward.WardThresholdPercent;
        double percent = 100.0 * ward.CurrentPoints / maxPoints;
        // For example 20 of 80 points is 25%, which fires at a threshold of 25 but not at 20.
        if (percent > thresholdPercent) return;

        _prayer.PrayAtAltar(player);
    }
}
