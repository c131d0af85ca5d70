namespace Solretec.Core.Services;

/// <summary>
/// One curve for every skill, proficiency and companion: going from level L to L + 1 costs
/// 100 × 1.075^(L-1) XP (rounded up), so level 2 needs 100 and each step costs 7.5% more than the
/// last. Levels run to <see cref="MaxLevel"/> (the skill tree's last milestone); above it the
/// requirement is long.MaxValue, so no amount of XP levels further.
/// </summary>
public sealed class XpTableRepository : IXpTableRepository
{
    public const int MaxLevel = 200;

    // Totals[level] = total XP to reach that level; Totals[1] = 0.
    private static readonly long[] Totals = BuildTotals();

    public long GetRequiredXp(string id, int level) => level switch
    {
        <= 1 => 0,
        > MaxLevel => long.MaxValue,
        _ => Totals[level]
    };

    private static long[] BuildTotals()
    {
        var totals = new long[MaxLevel + 1];
        for (int level = 2; level <= MaxLevel; level++)
            totals[level] = totals[level - 1] + (long)Math.Ceiling(100 * Math.Pow(1.075, level - 2));
        return totals;
    }
}
