using Solretec.Core.PlayerModel;

namespace Solretec.Core.Content.Models;

/// <summary>
/// One stat modification a prayer applies while active. Multiple bonuses can stack on the
/// same stat.
/// Reuses the player model's <see cref="StatType"/> + <see cref="ModifierOperation"/> vocabulary
/// so prayers compose cleanly with rank / quest / equipment modifiers.
/// </summary>
public record PrayerStatBonus(
    StatType Stat,
    ModifierOperation Operation,
    double Value);

/// <summary>
/// Content definition for a single prayer. The player toggles prayers on/off; while a prayer is
/// on the player consumes prayer faith at <see cref="DrainPerMinute"/>.
/// </summary>
/// <param name="Id">Stable content id (kebab-case). e.g. "thick-skin".</param>
/// <param name="DisplayName">Player-facing name.</param>
/// <param name="RequiredLevel">Character level gate to enable.</param>
/// <param name="DrainPerMinute">Faith consumed while this prayer is active, at Speed=1.</param>
/// <param name="Bonuses">Modifiers this prayer adds to the player's stats while active.</param>
/// <param name="Description">Player-facing description (one or two sentences).</param>
/// <param name="IconPath">Optional path to board-game icon image.</param>
public record PrayerDef(
    string Id,
    string DisplayName,
    int RequiredLevel,
    double DrainPerMinute,
    IReadOnlyList<PrayerStatBonus> Bonuses,
    string Description,
    string? IconPath = null);
