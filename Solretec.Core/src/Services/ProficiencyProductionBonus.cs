namespace Solretec.Core.Services;

/// <summary>
/// Flat production bonuses from an activity's proficiency level, as fractions (0.10 = 10%), with
/// the names of <see cref="SkillTreeProductionBonus"/> plus the prayer drain reduction. Every bonus
/// defaults to zero.
/// </summary>
public sealed record ProficiencyProductionBonus(
    double OutputChanceBonus = 0.0,
    double SpeedBonus = 0.0,
    double InputSkipChance = 0.0,
    double FireSecondsBonus = 0.0,
    double PrayerDrainReductionBonus = 0.0);
