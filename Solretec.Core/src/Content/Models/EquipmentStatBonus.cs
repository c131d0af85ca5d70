using Solretec.Core.PlayerModel;

namespace Solretec.Core.Content.Models;

/// <summary>
/// A single stat modification provided by an equipped item.
/// </summary>
public record EquipmentStatBonus(
    StatType Stat,
    ModifierOperation Operation,
    double Value);
