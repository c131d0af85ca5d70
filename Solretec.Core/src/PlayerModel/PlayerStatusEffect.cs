namespace Solretec.Core.PlayerModel;

/// <summary>
/// A timed effect on the player: DamagePerTick applies once per TickInterval, starting at
/// NextTickAt, until ExpiresAt.
/// </summary>
public sealed class PlayerStatusEffect
{
    public string Id { get; set; } = "";
    public string SourceId { get; set; } = "";
    public StatusEffectType Type { get; set; }

    /// <summary>
    /// HP deducted from the player per tick.
    /// </summary>
    public int DamagePerTick { get; set; }

    /// <summary>Time between successive ticks.</summary>
    public TimeSpan TickInterval { get; set; }

    /// <summary>When the next tick fires.</summary>
    public DateTime NextTickAt { get; set; }

    /// <summary>When this status expires and is removed.</summary>
    public DateTime ExpiresAt { get; set; }
}
