/*
 * Groups four production bonus values into one immutable record, each defaulting to zero.
 */
namespace Solretec.Core.Services;

public sealed record SkillTreeProductionBonus(
    double OutputChanceBonus = 0.0,
    double SpeedBonus = 0.0,
    double InputSkipChance = 0.0,
    double FireSecondsBonus = 0.0);
