using Solretec.Core.Skills;

namespace Solretec.Core.PlayerModel;

/// <summary>
/// The category filter applied to a named inventory tab.
/// Each of Category, EquipmentSlot, and MinRarity is individually optional.
/// </summary>
public sealed class TabFilterRule
{
    /// <summary>Restrict to a broad item category. Null = any.</summary>
    public TabCategoryFilter? Category { get; set; }

    /// <summary>Restrict to a specific equipment slot. Null = any slot.</summary>
    public EquipmentSlot? EquipmentSlot { get; set; }

    /// <summary>Minimum rarity tier. Null = no minimum.</summary>
    public Rarity? MinRarity { get; set; }
}
