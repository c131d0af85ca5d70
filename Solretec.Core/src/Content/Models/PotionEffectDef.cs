/*
 * Positional record describing what a potion item grants over its Duration, keyed by ItemId.
 */
namespace Solretec.Core.Content.Models;

/// <summary>
/// Only ItemId, Duration and Boosts must be supplied; every other modifier defaults to zero, false
/// or a null SkillId.
/// </summary>
public record PotionEffectDef(
    string ItemId,
    TimeSpan Duration,
    IReadOnlyList<EquipmentStatBonus> Boosts,
    string? SkillId = null,
    double SkillSpeedBonus = 0d,
    bool CuresPoison = false,
    bool PreventsPoison = false,
    double XpBonus = 0d,
    double CatchChanceReduction = 0d,
    double HuntingClothBonus = 0d,
    double FireCapBonusHours = 0d,
    int PrayerWardTier = 0);
