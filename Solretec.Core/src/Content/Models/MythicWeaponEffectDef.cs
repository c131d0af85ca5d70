namespace Solretec.Core.Content.Models;

/// <summary>
/// Unique mythic weapon passive behaviour.
/// </summary>
public record MythicWeaponEffectDef(
    string ItemId,
    double LifestealPercent = 0d,
    double DoubleStrikeChance = 0d,
    bool IgnoresDefence = false);
