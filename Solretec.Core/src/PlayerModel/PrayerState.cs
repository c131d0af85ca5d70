namespace Solretec.Core.PlayerModel;

/// <summary>
/// WardTier 0 with a null WardExpiresAt means no ward. The 25 percent threshold default is present
/// even then.
/// </summary>
public sealed class PrayerState
{
    /// <summary>
    /// Current prayer points.
    /// </summary>
    public double CurrentPoints { get; set; }
    public List<string> ActivePrayerIds { get; set; } = new();
    /// <summary>
    /// Defaults to DateTime.MinValue until a drain is recorded.
    /// </summary>
    public DateTime LastDrainAt { get; set; }

    /// <summary>Which tier of ward is currently applied; 0 = none.</summary>
    public int WardTier { get; set; }

    /// <summary>End of the current ward. Null when no ward is applied.</summary>
    public DateTime? WardExpiresAt { get; set; }

    /// <summary>Ward threshold, in percent.</summary>
    public double WardThresholdPercent { get; set; } = 25d;
}
