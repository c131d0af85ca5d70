namespace Solretec.Core.PlayerModel;

/// <summary>
/// Each timed bonus pairs a value with a UTC expiry defaulting to DateTime.MinValue. On a new
/// player, every bonus and the stun are therefore already over.
/// </summary>
public sealed class PlayerState
{
    public string? CurrentActivityId { get; set; }
    public DateTime ActivityStartedAt { get; set; }
    /// <summary>
    /// These also default to DateTime.MinValue, so elapsed time measured from an unset value spans
    /// the whole calendar.
    /// </summary>
    public DateTime LastTickAt { get; set; }

    /// <summary>
    /// End of the player's current stun — UTC.
    /// </summary>
    public DateTime StunUntil { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Total additive percent XP bonus currently active (e.g. 0.008 = +0.8%).
    /// </summary>
    public double XpBoostBonus { get; set; }

    /// <summary>
    /// When <see cref="XpBoostBonus"/> expires — UTC.
    /// </summary>
    public DateTime XpBoostUntil { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Flat fraction subtracted from a thieving node's catch chance (e.g. 0.03 = 3 percentage
    /// points off).
    /// </summary>
    public double ThievingCatchChanceReductionBonus { get; set; }

    /// <summary>
    /// When <see cref="ThievingCatchChanceReductionBonus"/> expires — UTC.
    /// </summary>
    public DateTime ThievingCatchChanceReductionUntil { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Flat hunting catch-chance bonus.
    /// </summary>
    public double HuntingClothBonus { get; set; }

    /// <summary>
    /// When <see cref="HuntingClothBonus"/> expires — UTC.
    /// </summary>
    public DateTime HuntingClothBonusUntil { get; set; } = DateTime.MinValue;

    /// <summary>
    /// The player cannot be poisoned until this time — UTC.
    /// </summary>
    public DateTime PoisonImmunityUntil { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Offline-storage extensions the player has purchased.
    /// </summary>
    public int OfflineExtensionHoursOwned { get; set; }
}
