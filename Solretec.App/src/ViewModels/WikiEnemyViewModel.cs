/*
 * Wraps an enemy definition for both its row in an area's list and its full page. Most values read
 * the definition on each access. The two drop lists are built once, at construction, through the
 * wiki's shared drop formatting.
 */
using Avalonia.Media;
using Solretec.Core.Combat;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>An enemy's wiki page, and its row in an area's enemy list.</summary>
public sealed class WikiEnemyViewModel(EnemyDef def)
{
    public EnemyDef Def { get; } = def;

    public string Name => Def.DisplayName;
    public IImage? Thumbnail => null;
    public int CombatLevel => Def.CombatLevel;

    public IImage? DetailThumbnail => null;
    public string DetailName => Def.DisplayName;
    public bool DetailIsBoss => Def.IsDungeonBoss;
    public bool DetailIsSlayerMonster => Def.SlayerLevelRequired > 0;
    public string DetailSlayerXp => "";
    public string DetailSubtitle => Def.ExamineText;
    public string DetailHitpoints => Def.MaxHp.ToString();
    public string DetailAttackStyle => Def.AttackStyle.ToString();
    /// <summary>
    /// Counter relations are looked up for the group of the enemy's attack style, not for the style
    /// itself.
    /// </summary>
    public string DetailCounteredBy => CombatTriangleRules.CounteredBy(Def.AttackStyle.ToGroup()).ToString();
    public string DetailStronglyAgainst => CombatTriangleRules.Counters(Def.AttackStyle.ToGroup()).ToString();
    /// <summary>
    /// The seconds always show at least one decimal: 3 shows as "3.0 s" and 2.25 as "2.25 s".
    /// </summary>
    public string DetailAttackSpeed => $"{Def.AttackSpeedSeconds:0.0#} s";
    /// <summary>
    /// The chance is a fraction, so 0.25 shows as "Yes (25%)".
    /// </summary>
    public string DetailPoisons => Def.CanPoison ? $"Yes ({Def.PoisonChance:0%})" : "No";
    public bool DetailHasBurns => Def.CanBurn;
    public string DetailBurns => $"{Def.BurnChance:0%}";
    public bool DetailHasBleeds => Def.CanBleed;
    public string DetailBleeds => $"{Def.BleedChance:0%}";
    public string DetailSlayerLevel => Def.SlayerLevelRequired.ToString();

    /// <summary>
    /// Tests every player combat style against the enemy and keeps the damage-type labels of the
    /// styles it is immune to. Distinct removes a label that several styles share, and an empty
    /// result hides the line.
    /// </summary>
    public string DetailImmunities => string.Join(", ",
        Enum.GetValues<PlayerCombatStyle>().Where(s => EnemyImmunityRules.IsImmune(Def, s))
            .Select(EnemyImmunityRules.DamageTypeLabel).Distinct());
    public bool DetailHasImmunities => DetailImmunities.Length > 0;

    public IReadOnlyList<DropEntryViewModel> AlwaysDrop { get; } = WikiViewModel.Drops(def.AlwaysDrops);
    public bool HasAlwaysDrop => AlwaysDrop.Count > 0;
    public IReadOnlyList<DropEntryViewModel> NormalDrop { get; } = WikiViewModel.Drops(def.LootTable);
    public bool HasNormalDrop => NormalDrop.Count > 0;
}
