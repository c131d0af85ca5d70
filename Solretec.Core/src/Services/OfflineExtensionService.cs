/*
 * Sells offline hours for gold. Each hour costs 9% more than the last, and a player can own at
 * most 36. Buy checks the cap, prices the next hour with GetCost and spends through the wallet.
 * Only then does it raise the owned count and record a GoldSpentEvent.
 */
namespace Solretec.Core.Services;

using System;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

public sealed class OfflineExtensionService(
    WalletService wallet
    )
{
    /// <summary>The shop catalogue id of one offline hour (<c>ContentDatabase.ShopItems</c>).</summary>
    public const string ItemId = "offline_extension";
    public const int MaxPurchases = 36;
    private const long BasePrice = 100000;
    private const double CostGrowthPerPurchase = 1.09;
    private readonly WalletService _wallet = wallet;

    public static int GetPurchaseCount(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        return player.State.OfflineExtensionHoursOwned;
    }

    public long GetCost(Player player)
    {
        // The price compounds per owned hour: 0 owned costs 100000, 1 costs 109000 and 2 costs
        // 118810 (100000 × 1.1881).
        var cost = BasePrice * Math.Pow(CostGrowthPerPurchase, GetPurchaseCount(player));
        return (long)Math.Round(cost);
    }

    public bool Buy(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (GetPurchaseCount(player) >= MaxPurchases)
        {
            return false;
        }

        var cost = GetCost(player);
        if (!_wallet.SpendGold(player, cost))
        {
            return false;
        }

        // The count rises only after SpendGold succeeds, so a failed spend leaves the player
        // unchanged.
        player.State.OfflineExtensionHoursOwned++;
        player.Events.Add(new GoldSpentEvent(player.Id, cost, "shop_buy"));
        return true;
    }
}
