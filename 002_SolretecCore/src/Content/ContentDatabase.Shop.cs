using Solretec.Core.Content.Models;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    public static IReadOnlyList<CosmeticDef> Cosmetics { get; } =
    [
        new("title_woodsman", CosmeticKind.Title, "the Woodsman"),
        new("border_gilded", CosmeticKind.PortraitBorder, "#C9A43B"),
    ];

    public static IReadOnlyList<AccountUpgradeDef> AccountUpgrades { get; } =
    [
        new("inventory_expansion", AccountUpgradeKind.InventorySlots, 10),
        new("inventory_tab", AccountUpgradeKind.InventoryTab, 1),
    ];

    public static IReadOnlyList<AutoEatTierDef> AutoEatTiers { get; } =
    [
        new("auto_eat_basic", 1, 500),
        new("auto_eat_advanced", 2, 2500),
        new("auto_eat_master", 3, 10000),
    ];
}
