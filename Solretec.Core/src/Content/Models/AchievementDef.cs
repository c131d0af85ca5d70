/*
 * Immutable achievement definition; Target is optional and defaults to null when omitted.
 */
namespace Solretec.Core.Content.Models;

public record AchievementDef(
    string Id,
    string DisplayName,
    string Description,
    AchievementCategory Category,
    AchievementMetric Metric,
    long Threshold,
    string? Target = null);
