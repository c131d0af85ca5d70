/*
 * Static shop content tables, built once as get-only properties. Cosmetics, AccountUpgrades and
 * AutoEatTiers hold the effects of one-off unlocks, while ShopItems holds the display card (name,
 * rarity, description, tab) for everything offered for sale. The two sides are joined only by
 * matching string ids, so an id such as auto_eat_basic must be spelled the same in both places for
 * a card and its effect to line up. The three material cards leave out the category argument and
 * take the constructor's default.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.Skills;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    /// <summary>
    /// Each cosmetic's third value depends on its kind: plain title text for the Title, and a
    /// '#'-prefixed hex value for the PortraitBorder.
    /// </summary>
    public static IReadOnlyList<CosmeticDef> Cosmetics { get; } =
    [
        new("title_woodsman", CosmeticKind.Title, "the Woodsman"),
        new("border_gilded", CosmeticKind.PortraitBorder, "#C9A43B"),
    ];

    /// <summary>
    /// The number is how much one purchase grants, matching the shop text: 10 slots for
    /// inventory_expansion and 1 tab for inventory_tab.
    /// </summary>
    public static IReadOnlyList<AccountUpgradeDef> AccountUpgrades { get; } =
    [
        new("inventory_expansion", AccountUpgradeKind.InventorySlots, 10),
        new("inventory_tab", AccountUpgradeKind.InventoryTab, 1),
    ];

    /// <summary>
    /// Tier numbers 1 to 3 line up with AutoEatState.OwnedTier, where 0 means no auto-eat and tiers
    /// are bought in order; tier 3 is the one whose card adds food presets.
    /// </summary>
    public static IReadOnlyList<AutoEatTierDef> AutoEatTiers { get; } =
    [
        new("auto_eat_basic", 1, 500),
        new("auto_eat_advanced", 2, 2500),
        new("auto_eat_master", 3, 10000),
    ];

    /// <summary>
    /// The shop catalogue, one card each: Materials to Equipment are sold by the unit at the item's buy price;
    /// Upgrades and Cosmetics are the one-off unlocks (account upgrades, auto-eat tiers, offline hours, cosmetics).
    /// </summary>
    public static IReadOnlyList<ShopItemDef> ShopItems { get; } =
    [
        new("rune_essence", "Rune Essence", Rarity.Common, "", "A shard that hums faintly."),
        new("wool", "Wool", Rarity.Common, "", "A tuft of coarse wool."),
        new("copper_ore", "Copper Ore", Rarity.Common, "", "A lump of greenish ore."),
        new("copper_axe", "Copper Axe", Rarity.Common, "", "Cuts trees a little faster.", ShopCategory.Tools),
        new("copper_pickaxe", "Copper Pickaxe", Rarity.Common, "", "Mines ore a little faster.", ShopCategory.Tools),
        new("pine_fishing_rod", "Pine Fishing Rod", Rarity.Common, "", "Catches fish a little faster.", ShopCategory.Tools),
        new("cooked_minnow", "Cooked Minnow", Rarity.Common, "", "Heals a little.", ShopCategory.Consumables),
        new("vigor_potion", "Vigor Potion", Rarity.Common, "", "Raises attack power for a while.", ShopCategory.Consumables),
        new("tree_reset_scroll", "Tree Reset Scroll", Rarity.Rare, "", "Resets one skill tree, refunding its points.", ShopCategory.Consumables),
        new("copper_sword", "Copper Sword", Rarity.Common, "", "A short copper blade.", ShopCategory.Equipment),
        new("pine_bow", "Pine Bow", Rarity.Common, "", "A light two-handed bow.", ShopCategory.Equipment),
        new("inventory_expansion", "Inventory Expansion", Rarity.Uncommon, "", "Ten more inventory slots.", ShopCategory.Upgrades),
        new("inventory_tab", "Inventory Tab", Rarity.Uncommon, "", "One more inventory tab.", ShopCategory.Upgrades),
        new("offline_extension", "Offline Hour", Rarity.Rare, "", "One more hour of offline progress.", ShopCategory.Upgrades),
        new("auto_eat_basic", "Auto-Eat I", Rarity.Common, "", "Eats food for you in combat.", ShopCategory.Upgrades),
        new("auto_eat_advanced", "Auto-Eat II", Rarity.Uncommon, "", "Eats food sooner and smarter.", ShopCategory.Upgrades),
        new("auto_eat_master", "Auto-Eat III", Rarity.Rare, "", "Adds food presets.", ShopCategory.Upgrades),
        new("title_woodsman", "Title: the Woodsman", Rarity.Uncommon, "", "A title for your name.", ShopCategory.Cosmetics),
        new("border_gilded", "Gilded Border", Rarity.Rare, "", "A golden frame for your portrait.", ShopCategory.Cosmetics),
    ];
}
