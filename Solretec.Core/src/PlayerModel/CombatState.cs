using Solretec.Core.Combat;

namespace Solretec.Core.PlayerModel;

/// <summary>
/// Live fight state. CurrentHealth is the player's HP and also matters outside a fight
/// (thieving, status effects).
/// </summary>
public sealed class CombatState
{
    public bool IsInCombat { get; set; }
    public string? CurrentEnemyId { get; set; }
    public string? CurrentAreaId { get; set; }
    public int CurrentEnemyHp { get; set; }
    public List<EnemyStatusEffect> EnemyStatusEffects { get; set; } = new();
    public PlayerCombatStyle SelectedStyle { get; set; }
    public string? SelectedSpellId { get; set; }
    public DateTime CombatStartedAt { get; set; }
    public DateTime PlayerNextAttackAt { get; set; }
    public DateTime EnemyNextAttackAt { get; set; }
    /// <summary>When the next enemy appears after a kill; null while one is alive.</summary>
    public DateTime? EnemyRespawnAt { get; set; }
    public int CurrentHealth { get; set; }
    /// <summary>Earliest time the next food may be eaten.</summary>
    public DateTime NextConsumeAt { get; set; }

    /// <summary>While true, dungeon loot and gold collect in PendingLoot/PendingGold.</summary>
    public bool IsHoldingLoot { get; set; }
    public List<OverflowStack> PendingLoot { get; set; } = new();
    public long PendingGold { get; set; }
}
