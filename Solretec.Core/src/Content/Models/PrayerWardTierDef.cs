namespace Solretec.Core.Content.Models;

/// <summary>
/// One tier of the automatic Ward prayer.
/// Ward kicks in when the player's faith drops to/below
/// <see cref="FixedThresholdPercent"/> of the prayer-faith max, and contributes
/// <see cref="DrainReductionBonus"/> as a discount on
/// <see cref="Models.PrayerDef.DrainPerMinute"/>.
/// </summary>
/// <param name="Tier">Ladder slot of this entry.</param>
/// <param name="FixedThresholdPercent">
/// Faith % at which the tier's Ward kicks in. <c>null</c> means "inherit the next-lower
/// tier's threshold".
/// </param>
/// <param name="DrainReductionBonus">
/// Discount applied while this tier's Ward is the equipped one.
/// </param>
public sealed record PrayerWardTierDef(
    int Tier,
    double? FixedThresholdPercent,
    double DrainReductionBonus = 0.0);
