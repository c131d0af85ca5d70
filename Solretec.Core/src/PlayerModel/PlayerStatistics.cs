/*
 * Each activity has its own statistics object, created at construction so no section starts null
 * and a new player starts at zero. Per-id dictionaries map a monster, enemy, recipe, item, skill
 * or target id to a count. A missing key is absent rather than zero, so readers use
 * GetValueOrDefault, as AchievementHandler does.
 */
namespace Solretec.Core.PlayerModel;

/// <summary>
/// Lifetime counters describing what a player has accomplished.
/// </summary>
public sealed class PlayerStatistics
{
    public GatheringStatistics Gathering { get; set; } = new();
    public CraftingStatistics Crafting { get; set; } = new();
    public CombatStatistics Combat { get; set; } = new();
    public EconomyStatistics Economy { get; set; } = new();
    public ThievingStatistics Thieving { get; set; } = new();
    public HuntingStatistics Hunting { get; set; } = new();
    public GeneralStatistics General { get; set; } = new();
    /// <summary>
    /// Keyed by skill id and read by AchievementHandler for the SkillActionsPerformed metric; 250
    /// actions against a threshold of 200 unlocks that milestone.
    /// </summary>
    public Dictionary<string, long> SkillActionsById { get; set; } = new();
}

public sealed class GatheringStatistics
{
    public long TotalActionsPerformed { get; set; }
    public Dictionary<string, long> ItemsGatheredByItemId { get; set; } = new();
    /// <summary>
    /// This is a separate dictionary from PlayerStatistics.SkillActionsById. Achievement checks
    /// read that one, not this one.
    /// </summary>
    public Dictionary<string, long> ActionsBySkillId { get; set; } = new();
}

public sealed class CraftingStatistics
{
    public long TotalItemsCrafted { get; set; }
    public long TotalCraftingFailures { get; set; }
    public Dictionary<string, long> ItemsCraftedByRecipeId { get; set; } = new();
}

public sealed class CombatStatistics
{
    /// <summary>
    /// Compared against MonstersKilled thresholds on each MonsterKilledEvent.
    /// </summary>
    public long TotalMonstersKilled { get; set; }
    public long BossesKilled { get; set; }
    /// <summary>
    /// Compared against PlayerDeaths thresholds on each PlayerDiedEvent.
    /// </summary>
    public long PlayerDeaths { get; set; }
    /// <summary>
    /// Compared against TotalDamageDealt thresholds on each DamageDealtEvent.
    /// </summary>
    public long TotalDamageDealt { get; set; }
    public long TotalDamageTaken { get; set; }
    public long HighestSingleHitDealt { get; set; }
    public long HighestSingleHitTaken { get; set; }
    public Dictionary<string, long> MonstersKilledByMonsterId { get; set; } = new();
    public Dictionary<string, long> DamageDealtByEnemyId { get; set; } = new();
    public Dictionary<string, long> DamageTakenByEnemyId { get; set; } = new();
    public Dictionary<string, long> HighestHitDealtByEnemyId { get; set; } = new();
}

public sealed class EconomyStatistics
{
    public long TotalGoldEarned { get; set; }
    public long TotalGoldSpent { get; set; }
    public long ItemsSoldToMarket { get; set; }
    public long ItemsBoughtFromMarket { get; set; }
    public int TreeResetScrollsPurchased { get; set; }
}

public sealed class ThievingStatistics
{
    public long SuccessfulAttempts { get; set; }
    public long TimesCaught { get; set; }
    public Dictionary<string, long> SuccessfulAttemptsByTargetId { get; set; } = new();
}

public sealed class HuntingStatistics
{
    public long ContractsCompleted { get; set; }
}

public sealed class GeneralStatistics
{
    public int LoginCount { get; set; }
    public TimeSpan TotalPlaytime { get; set; }
    public TimeSpan LongestSession { get; set; }
    public TimeSpan TotalOfflineTimeClaimed { get; set; }
    public long TotalLevelUps { get; set; }
    /// <summary>
    /// Stays null until something assigns it.
    /// </summary>
    public DateTime? LastLevelUpAt { get; set; }
    public string? LastAchievementUnlockedId { get; set; }
    /// <summary>
    /// Stays null until something assigns it.
    /// </summary>
    public DateTime? LastAchievementUnlockedAt { get; set; }
}
