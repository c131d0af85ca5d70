/*
 * Tracks each player's per-skill companion progress and maps a companion's level to a name prefix
 * and an XP bonus through the Tiers table. AddExperience creates the progress entry on first use,
 * applies any active XP boost, then levels the companion up against the XP table. The static
 * helpers read level, bonus and display name without needing an instance.
 */
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

// Companions level up to MaxLevel; each threshold below sets the
// companion's display-name prefix and its percentage XP bonus.
public sealed class CompanionService
{
    public const int MaxLevel = 50;

    /// <summary>
    /// The entries must stay ordered by MinLevel, starting at 1. GetTier takes the last entry whose
    /// MinLevel the level reaches, so level 25 maps to MinLevel 20, with an empty prefix and a 0.02
    /// bonus. A level below 1 makes Last throw.
    /// </summary>
    public static readonly IReadOnlyList<CompanionTier> Tiers =
    [
        new(1, "Young", 0),
        new(10, "Young", 0.01),
        new(20, "", 0.02),
        new(30, "Seasoned", 0.03),
        new(40, "Devoted", 0.04),
        new(50, "Legendary", 0.05)
    ];

    private readonly IXpTableRepository _xpTable;

    public CompanionService(IXpTableRepository xpTable)
    {
        _xpTable = xpTable;
    }

    public static int GetLevel(Player player, string skillId)
    {
        ArgumentNullException.ThrowIfNull(player);
        // A companion with no progress entry reads as level 1.
        return player.Companions.TryGetValue(skillId, out CompanionProgress? p) ? p.Level : 1;
    }

    private static CompanionTier GetTier(int level) => Tiers.Last(t => level >= t.MinLevel);

    public static double GetXpBonus(int level) => GetTier(level).XpBonus;

    public static string GetDisplayName(string baseName, int level)
    {
        string prefix = GetTier(level).TierPrefix;
        // An empty prefix returns the base name unchanged, which avoids a leading space.
        return prefix.Length == 0 ? baseName : $"{prefix} {baseName}";
    }

    public void AddExperience(Player player, string skillId, long xp, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (!player.Companions.TryGetValue(skillId, out CompanionProgress? progress))
        {
            progress = new CompanionProgress();
            player.Companions[skillId] = progress;
        }

        // The boost applies only while XpBoostUntil is later than now, and the cast truncates. For
        // example, 25 xp with a 0.1 bonus adds 2, giving 27.
        if (player.State.XpBoostUntil > now)
        {
            xp += (long)(xp * player.State.XpBoostBonus);
        }

        progress.Experience += xp;

        // One grant can raise several levels, with one event per level. At MaxLevel, experience
        // keeps accumulating but the level stops rising.
        while (progress.Level < MaxLevel && progress.Experience >= _xpTable.GetRequiredXp(skillId, progress.Level + 1))
        {
            progress.Level++;
            player.Events.Add(new CompanionLevelUpEvent(player.Id, skillId, progress.Level));
        }
    }
}
