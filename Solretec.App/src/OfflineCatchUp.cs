using Solretec.Core.Events;

namespace Solretec.App;

/// <summary>
/// What the one engine tick that caught a saved player up replayed: the time since it was last seen, whether
/// the gap was longer than the offline cap, each skill's level and XP before the tick, and the collected gains.
/// </summary>
public sealed record OfflineCatchUp(
    TimeSpan Away,
    bool WasCapped,
    IReadOnlyDictionary<string, (int Level, long Experience)> SkillsBefore,
    OfflineSummaryCollector Collector);
