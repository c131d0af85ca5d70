namespace Solretec.Core.PlayerModel;

public sealed class FiremakingState
{
    /// <summary>
    /// Maximum lookahead the player can plan.
    /// </summary>
    public static readonly TimeSpan MaxDuration = TimeSpan.FromHours(4);

    /// <summary>
    /// Simulated fire-expiry — UTC.
    /// </summary>
    public DateTime FireExpiresAt { get; set; } = DateTime.MinValue;

    /// <summary>
    /// The comparison is strict, so the fire is out at exactly FireExpiresAt. The MinValue default
    /// means a new state is unlit.
    /// </summary>
    public bool IsLit(DateTime now) => FireExpiresAt > now;

    /// <summary>
    /// Never negative: zero once the fire is out.
    /// </summary>
    public TimeSpan Remaining(DateTime now) =>
        IsLit(now) ? FireExpiresAt - now : TimeSpan.Zero;
}
