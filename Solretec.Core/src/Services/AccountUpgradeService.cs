/*
 * Prices and applies account-wide inventory upgrades that are paid for in gold. An upgrade's price
 * is the buy price of the matching item, multiplied by 1.4 for each earlier purchase. The purchase
 * count is not stored anywhere; it is read back from the player's current inventory capacity or
 * tab count, so each completed Buy raises the next price. Buy checks both definitions, spends the
 * gold through WalletService, applies the upgrade and then logs a GoldSpentEvent.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

public sealed class AccountUpgradeService
{
    // Each purchase after the first costs 40% more, compounding — keeps
    // late-tab/slot prestiges expensive so gold isn't a dead resource.
    private const double CostGrowthPerPurchase = 1.4;

    private readonly IItemDefinitionRepository _items;
    private readonly IAccountUpgradeDefinitionRepository _upgrades;
    private readonly WalletService _wallet;

    public AccountUpgradeService(
        IItemDefinitionRepository items,
        IAccountUpgradeDefinitionRepository upgrades,
        WalletService wallet)
    {
        _items = items;
        _upgrades = upgrades;
        _wallet = wallet;
    }

    /// <summary>
    /// The count comes from state, and integer division truncates it. For example, capacity
    /// BaseCapacity+25 with Amount 10 gives 2. Tabs beyond the first each count once, and any other
    /// kind counts 0.
    /// </summary>
    public static int GetPurchaseCount(Player player, AccountUpgradeDef upgrade)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(upgrade);

        return upgrade.Kind switch
        {
            AccountUpgradeKind.InventorySlots => Math.Max(0, (player.Inventory.Capacity - Inventory.BaseCapacity) / upgrade.Amount),
            AccountUpgradeKind.InventoryTab => Math.Max(0, player.Inventory.TabNames.Count - 1),
            _ => 0
        };
    }

    public long GetCost(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        AccountUpgradeDef? upgrade = _upgrades.GetById(itemId);
        ItemDef? item = _items.GetById(itemId);
        if (upgrade is null || item is null)
        {
            // Buy checks both definitions before it calls this, so a zero price caused by a
            // missing definition is never charged.
            return 0;
        }

        long baseCost = EconomyService.BuyPrice(item);
        int purchases = GetPurchaseCount(player, upgrade);
        // Math.Round rounds to even by default. For example, a base price of 1000 after 2
        // purchases gives 1000 × 1.96 = 1960.
        return (long)Math.Round(baseCost * Math.Pow(CostGrowthPerPurchase, purchases));
    }

    public bool Buy(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        AccountUpgradeDef? upgrade = _upgrades.GetById(itemId);
        if (upgrade is null)
        {
            return false;
        }

        if (_items.GetById(itemId) is null)
        {
            return false;
        }

        long cost = GetCost(player, itemId);
        // When the wallet refuses the charge, the player's state is left unchanged.
        if (!_wallet.SpendGold(player, cost))
        {
            return false;
        }

        switch (upgrade.Kind)
        {
            case AccountUpgradeKind.InventorySlots:
                player.Inventory.Capacity += upgrade.Amount;
                break;
            case AccountUpgradeKind.InventoryTab:
                // The new tab is named after the new tab count, so 2 existing tabs produce "Tab
                // 3".
                player.Inventory.TabNames.Add($"Tab {player.Inventory.TabNames.Count + 1}");
                break;
        }

        player.Events.Add(new GoldSpentEvent(player.Id, cost, "shop_buy"));
        return true;
    }
}
