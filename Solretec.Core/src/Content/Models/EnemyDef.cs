namespace Solretec.Core.Content.Models;

/// <summary>
/// Complete static definition of an enemy. Authored in <c>content/enemies/*.json</c>.
/// Combat math follows RuneScape 2007-style conventions: a combat <b>level</b> derived
/// from skill levels, plus separate <b>attack bonus</b> and <b>max damage</b> figures.
/// </summary>
public record EnemyDef
{
    /// <summary>Stable id, e.g., <c>"chao_hunter"</c>.</summary>
    public required string Id { get; init; }

    public required string DisplayName { get; init; }

    /// <summary>Flavour text shown when the player examines the enemy.</summary>
    public required string ExamineText { get; init; }

    /// <summary>Hitpoints. Also drives the RuneScape combat-level formula.</summary>
    public required int MaxHp { get; init; }

    // ----- Combat levels -----

    public int AttackLevel { get; init; }
    /// <summary>
    /// Summed with AttackLevel for the melee term of CombatLevel. For example, attack 40 and
    /// strength 40 give floor(0.325 * 80) = 26, and with defence 40 and 60 HP the level is floor(25
    /// + 26) = 51.
    /// </summary>
    public int StrengthLevel { get; init; }
    /// <summary>
    /// Weighted by 1.5 in CombatLevel, so ranged 60 gives floor(0.325 * 90) = 29. Only the largest
    /// of the melee, ranged and magic terms counts, never their sum.
    /// </summary>
    public int RangedLevel { get; init; }

    /// <summary>Ranged damage bonus used when <see cref="AttackStyle"/> is <see cref="CombatStyle.Ranged"/>.</summary>
    public int RangedStrength { get; init; }

    /// <summary>Magic level; contributes to the combat level.</summary>
    public int MagicLevel { get; init; }

    /// <summary>Magic max-hit figure.</summary>
    public int MagicMaxHit { get; init; }

    // ----- Attack -----

    /// <summary>Which combat style this enemy attacks with.</summary>
    public required CombatStyle AttackStyle { get; init; }

    /// <summary>Seconds this enemy waits between its own attacks. Defaults to 2.4s.</summary>
    public double AttackSpeedSeconds { get; init; } = 2.4;

    // ----- Defence -----

    /// <summary>RS 2007-style defence level stat.</summary>
    public int DefenceLevel { get; init; }

    /// <summary>
    /// Style-specific defence bonuses. Unlike DefenceLevel, they do not enter CombatLevel.
    /// </summary>
    public int MeleeDefenceBonus { get; init; }
    public int RangedDefenceBonus { get; init; }
    public int MagicDefenceBonus { get; init; }
    /// <summary>
    /// Does not imply venom immunity, which ImmuneToVenom sets separately.
    /// </summary>
    public bool ImmuneToPoison { get; init; }

    /// <summary>Venom-specific immunity, separate from regular poison.</summary>
    public bool ImmuneToVenom { get; init; }

    /// <summary>Immunities to whole combat styles.</summary>
    public bool ImmuneToMelee { get; init; }
    public bool ImmuneToRanged { get; init; }
    public bool ImmuneToMagic { get; init; }

    /// <summary>Chance to inflict poison when one of this enemy's own attacks lands.</summary>
    public bool CanPoison { get; init; }
    /// <summary>
    /// Defaults to 0.25 whether or not CanPoison is set, so a content file that enables poison
    /// without giving a chance gets a quarter chance.
    /// </summary>
    public double PoisonChance { get; init; } = 0.25;

    /// <summary>Chance to inflict burn.</summary>
    public bool CanBurn { get; init; }
    /// <summary>
    /// Same 0.25 default as PoisonChance, independent of CanBurn.
    /// </summary>
    public double BurnChance { get; init; } = 0.25;

    /// <summary>Chance to inflict bleed.</summary>
    public bool CanBleed { get; init; }
    /// <summary>
    /// Same 0.25 default as PoisonChance, independent of CanBleed.
    /// </summary>
    public double BleedChance { get; init; } = 0.25;

    // ----- Rewards -----

    /// <summary>Drops granted on every kill, separate from <see cref="LootTable"/>.</summary>
    public IReadOnlyList<DropEntry> AlwaysDrops { get; init; } = [];

    /// <summary>Loot table rolled separately from always drops.</summary>
    public IReadOnlyList<DropEntry> LootTable { get; init; } = [];

    /// <summary>Seconds before the enemy respawns after death. Defaults to 30 seconds.</summary>
    public int RespawnSeconds { get; init; } = 30;

    /// <summary>Slayer level required to encounter this enemy. 0 = open world / not slayer-gated.</summary>
    public int SlayerLevelRequired { get; init; }

    /// <summary>Optional XP reward override. When null, falls back to <c>MaxHp * 4</c>.</summary>
    public int? XpRewardOverride { get; init; }

    /// <summary>
    /// Optional special-attack id identifying <i>which</i> special attack this enemy uses.
    /// Null for ordinary enemies.
    /// </summary>
    public string? SpecialAttackId { get; init; }

    /// <summary>True for dungeon bosses.</summary>
    public bool IsDungeonBoss { get; init; }

    /// <summary>
    /// Computed combat level using RS 2007 formula: (defence + HP) / 4, plus max of (attack + strength)*0.325,
    /// ranged*1.5*0.325 and magic*2*0.325.
    /// </summary>
    public int CombatLevel =>
        (int)Math.Floor(
            (DefenceLevel + MaxHp) / 4.0
            + Math.Max(
                Math.Floor(0.325 * (AttackLevel + StrengthLevel)),
                Math.Max(
                    Math.Floor(0.325 * (RangedLevel * 1.5)),
                    Math.Floor(0.325 * (MagicLevel * 2.0)))));

    /// <summary>XP reward — falls back to MaxHp * 4 when not explicitly set.</summary>
    public int EffectiveXpReward => XpRewardOverride ?? (MaxHp * 4);
}
