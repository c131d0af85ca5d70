using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using System;
using System.Linq;

namespace Solretec.Core.Services;

/// <summary>
/// Cosmetic shop and equipping. Cosmetics are permanent account unlocks —
/// bought once at the shop buy price and never consumed or removed on equip: <see cref="Equip"/>
/// only ever sets/clears the equipped-id pointer.
/// </summary>
public sealed class CosmeticService
{
    private readonly IItemDefinitionRepository _items;
    private readonly ICosmeticDefinitionRepository _cosmetics;
    private readonly WalletService _wallet;

    public CosmeticService(IItemDefinitionRepository items,
        ICosmeticDefinitionRepository cosmetics, WalletService wallet)
    {
        _items = items;
        _cosmetics = cosmetics;
        _wallet = wallet;
    }

    /// <summary>
    /// Buys a cosmetic, unlocking it permanently (never consumed). Returns false — and
    /// leaves the player untouched — if the item has no cosmetic definition, is already
    /// unlocked, has no item definition, or the player can't afford the buy price.
    /// </summary>
    public bool Buy(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        // A cosmetic needs both a cosmetic definition and an item definition; the price comes from
        // the item one.
        if (_cosmetics.GetById(itemId) is null) return false;
        // The already-unlocked check comes before spending, so a second purchase never charges
        // gold.
        if (player.Cosmetics.UnlockedIds.Contains(itemId)) return false;

        var def = _items.GetById(itemId);
        if (def is null) return false;

        // BuyPrice is twice SellPrice, so cosmetics are priced by rarity like any other shop item.
        long price = EconomyService.BuyPrice(def);
        if (!_wallet.SpendGold(player, price)) return false;

        // The unlock and the event happen only once SpendGold has succeeded.
        player.Cosmetics.UnlockedIds.Add(itemId);
        player.Events.Add(new GoldSpentEvent(player.Id, price, "shop_buy"));
        return true;
    }

    /// <summary>
    /// Toggles a title (EquippedTitleId) or portrait border (EquippedPortraitBorderId):
    /// equips <paramref name="itemId"/> if unlocked and not currently equipped, or UNEQUIPS
    /// it (sets that slot back to null) if it's already the one equipped in its own kind —
    /// so the picker sheet doubles as the unequip button. Returns false if the item has no
    /// cosmetic definition or isn't unlocked; any other kind changes nothing.
    /// </summary>
    public bool Equip(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        var def = _cosmetics.GetById(itemId);
        if (def is null) return false;
        if (!player.Cosmetics.UnlockedIds.Contains(itemId)) return false;

        // A kind with no case here still returns true while changing nothing.
        switch (def.Kind)
        {
            case CosmeticKind.Title:
                // Equipping the already-equipped title clears it, so one call toggles; a different
                // unlocked title replaces it.
                player.Cosmetics.EquippedTitleId = player.Cosmetics.EquippedTitleId == itemId
                    ? null : itemId;
                break;
            case CosmeticKind.PortraitBorder:
                player.Cosmetics.EquippedPortraitBorderId = player.Cosmetics.EquippedPortraitBorderId == itemId
                    ? null : itemId;
                break;
        }
        return true;
    }
}
