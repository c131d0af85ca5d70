/*
 * Sells auto-eat tiers strictly in sequence and charges each tier's price through WalletService.
 * On success the owned tier rises and a GoldSpentEvent is recorded.
 */
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

public sealed class AutoEatTierService
{
    private readonly IAutoEatTierDefinitionRepository _tiers;
    private readonly WalletService _wallet;

    public AutoEatTierService(IAutoEatTierDefinitionRepository tiers, WalletService wallet)
    {
        _tiers = tiers;
        _wallet = wallet;
    }

    public bool Buy(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        var tier = _tiers.GetById(itemId);
        // Only the next tier can be bought. A player who owns tier 1 can buy tier 2, but buying
        // tier 3 or buying tier 1 again returns false.
        if (tier is null || player.AutoEat.OwnedTier != tier.Tier - 1)
        {
            return false;
        }

        if (!_wallet.SpendGold(player, tier.Price))
        {
            return false;
        }

        player.AutoEat.OwnedTier = tier.Tier;
        // Reaching tier 3 adds a first default preset, but only when the player has no presets, so
        // existing presets are kept.
        if (tier.Tier == 3 && player.AutoEat.Presets.Count == 0)
        {
            player.AutoEat.Presets.Add(new AutoEatPreset());
        }
        player.Events.Add(new GoldSpentEvent(player.Id, tier.Price, "shop_buy"));
        return true;
    }
}
