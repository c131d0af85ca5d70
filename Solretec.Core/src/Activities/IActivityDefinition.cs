using Solretec.Core.Skills;

namespace Solretec.Core.Activities;

/// <summary>
/// Shared contract for skill activities. The default members let most definitions skip fire
/// handling.
/// </summary>
public interface IActivityDefinition
{
    string Id { get; }
    string SkillId { get; }
    string DisplayName { get; }
    int RequiredLevel { get; }
    TimeSpan Duration { get; }
    long XpPerAction { get; }
    ActivityCategory Category { get; }
    IReadOnlyList<ActivityInput> Inputs { get; }
    IReadOnlyList<ActivityOutput> Outputs { get; }
    Rarity Rarity { get; }

    /// <summary>Seconds of burn time added to Global Fire on activity completion.</summary>
    double FireSecondsGranted => 0;

    /// <summary>
    /// Defaults to false, so an activity needs no fire unless it overrides this.
    /// </summary>
    bool RequiresFire => false;
}
