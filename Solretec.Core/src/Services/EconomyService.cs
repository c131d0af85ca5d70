using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using System;
using System.Linq;

namespace Solretec.Core.Services;

/// <summary>
/// The shared gold economy: NPC shop sell/buy against <see cref="ItemDef.BasePrice"/>,
/// including the sells of unique instances and unique catches.
/// </summary>
public sealed class EconomyService
{
    private readonly IItemDefinitionRepository _items;
    private readonly IEquipmentDefinitionRepository _equipment;
    private readonly InventoryService _inventory;
    private readonly WalletService _wallet;

    public EconomyService(IItemDefinitionRepository items, IEquipmentDefinitionRepository equipment,
        InventoryService inventory, WalletService wallet)
    {
        _items = items;
        _equipment = equipment;
        _inventory = inventory;
        _wallet = wallet;
    }

    /// <summary>
    /// NPC sell price for one unit of <paramref name="def"/>: <c>BasePrice × (1 + (int)rarity)</c>,
    /// so the lowest rarity sells at its base price and each step up the ladder adds one more
    /// base price.
    /// </summary>
    public static long SellPrice(ItemDef def)
    {
        ArgumentNullException.ThrowIfNull(def);
        // Example: BasePrice 10 at rarity index 2 gives 10 × 3 = 30.
        return def.BasePrice * (1L + (int)def.Rarity);
    }

    /// <summary>
    /// Sells <paramref name="amount"/> units of <paramref name="itemId"/> out of the player's
    /// inventory at <see cref="SellPrice"/>, crediting the wallet and emitting
    /// <see cref="GoldGainedEvent"/>/<see cref="ItemSoldEvent"/>. Returns false — and leaves the
    /// player untouched — if the item has no definition, <paramref name="amount"/> is not
    /// positive, its stack is locked, or the player doesn't hold enough of it.
    /// </summary>
    public bool SellItem(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        // A non-positive amount is refused before any lookup, so neither gold nor items move.
        if (amount <= 0) return false;

        var def = _items.GetById(itemId);
        if (def is null) return false;

        // Locked stacks can never be sold.
        var stack = player.Inventory.Items.FirstOrDefault(i => i.ItemId == itemId);
        // The lock check looks only at the first stack with this ItemId.
        if (stack is not null && stack.Locked) return false;

        // Removal comes before crediting, so gold is paid only for units actually taken.
        if (!_inventory.RemoveItem(player, itemId, amount)) return false;

        long gold = SellPrice(def) * amount;
        _wallet.AddGold(player, gold);
        player.Events.Add(new GoldGainedEvent(player.Id, gold, "shop_sell"));
        player.Events.Add(new ItemSoldEvent(player.Id, itemId, amount));
        return true;
    }

    /// <summary>
    /// The NPC sell price for ONE specific unique instance: the catalogue sell price scaled by
    /// 1 plus the sum of its rolled bonuses' fractions. A PercentAdditive bonus counts at its
    /// own value; any other bonus counts as its value over the base equipment def's matching
    /// StatBonus (0 if the base has none). Bonus-free instances get exactly the catalogue price.
    /// Rounded once, away from zero.
    /// </summary>
    public static long UniqueSellPrice(ItemDef itemDef, EquipmentDef equipmentDef,
        UniqueItemInstance instance)
    {
        ArgumentNullException.ThrowIfNull(itemDef);
        ArgumentNullException.ThrowIfNull(equipmentDef);
        ArgumentNullException.ThrowIfNull(instance);

        // Example: a flat +5 bonus on a base StatBonus of 10 adds 0.5; a PercentAdditive 0.2 adds
        // 0.2; total 0.7, so sell price 30 becomes 51.
        double bonusFraction = instance.Bonuses.Sum(bonus =>
        {
            if (bonus.Operation == ModifierOperation.PercentAdditive) return bonus.Value;
            double baseline = equipmentDef.StatBonuses.FirstOrDefault(b => b.Stat == bonus.Stat)?.Value ?? 0;
            // A bonus whose stat has no positive base value adds nothing, which also avoids
            // dividing by zero.
            return baseline > 0 ? bonus.Value / baseline : 0;
        });
        // Rounding happens once on the scaled total, so fractions from several bonuses are not
        // rounded one by one.
        return (long)Math.Round(SellPrice(itemDef) * (1 + bonusFraction), MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Sells <paramref name="amount"/> (default 1) of a unique instance at its
    /// instance-specific <see cref="UniqueSellPrice"/>, removing it through
    /// <see cref="InventoryService.RemoveUniqueItem"/>, crediting the wallet and emitting
    /// <see cref="GoldGainedEvent"/>/<see cref="ItemSoldEvent"/> under the base item id.
    /// Returns false — and leaves the player untouched — if the instance isn't in the player's
    /// unique list, its BaseItemId has no item/equipment definition, or the removal fails.
    /// </summary>
    public bool SellUniqueItem(Player player, Guid uniqueInstanceId, int amount = 1)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (amount <= 0) return false;

        var instance = player.UniqueItems.FirstOrDefault(u => u.Id == uniqueInstanceId);
        if (instance is null) return false;

        var itemDef = _items.GetById(instance.BaseItemId);
        var equipmentDef = _equipment.GetById(instance.BaseItemId);
        if (itemDef is null || equipmentDef is null) return false;

        // The price is worked out from the instance before removal, while it is still in the
        // player's list.
        long gold = UniqueSellPrice(itemDef, equipmentDef, instance);
        // Gold is credited only after the unique removal succeeds.
        if (!_inventory.RemoveUniqueItem(player, uniqueInstanceId, amount)) return false;

        long total = gold * amount;
        _wallet.AddGold(player, total);
        player.Events.Add(new GoldGainedEvent(player.Id, total, "shop_sell"));
        // The sale is reported under the base item id, not the instance id.
        player.Events.Add(new ItemSoldEvent(player.Id, instance.BaseItemId, amount));
        return true;
    }

    /// <summary>
    /// Sells <paramref name="amount"/> of a full unique CATCH —
    /// ItemId-keyed, no per-instance decode: <c>RoundAwayFromZero(SellPrice(item) × 3) ×
    /// amount</c>. Returns false — and leaves the player
    /// untouched — if the item has no definition or the player doesn't hold enough catches.
    /// </summary>
    public bool SellUniqueCatch(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (amount <= 0) return false;

        var def = _items.GetById(itemId);
        if (def is null) return false;
        if (!_inventory.RemoveUniqueCatch(player, itemId, amount)) return false;

        // Rounding happens per unit before multiplying by amount. Example: sell price 7 gives 21
        // per catch, 63 for three.
        long total = (long)Math.Round(SellPrice(def) * UniqueCatchSellMultiplier,
            MidpointRounding.AwayFromZero) * amount;
        _wallet.AddGold(player, total);
        player.Events.Add(new GoldGainedEvent(player.Id, total, "shop_sell"));
        player.Events.Add(new ItemSoldEvent(player.Id, itemId, amount));
        return true;
    }

    /// <summary>
    /// The unique-CATCH sell multiplier applied over the catalogue sell price.
    /// </summary>
    public const double UniqueCatchSellMultiplier = 3.0;

    /// <summary>
    /// Bulk-sells the player's whole inventory EXCEPT locked stacks, unique instances and unique
    /// catches, limited to the stacks <paramref name="belongsToTab"/> accepts.
    /// Returns the number of stacks actually SOLD; 0 means nothing to sell.
    /// </summary>
    public int SellAllUnlocked(Player player, Func<ItemStack, bool> belongsToTab)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(belongsToTab);

        // Snapshot first — selling mutates the inventory list.
        var eligible = player.Inventory.Items
            .Where(i => !i.Locked && !i.UniqueInstanceId.HasValue && !i.IsUniqueCatch
                && belongsToTab(i))
            .Select(i => (i.ItemId, i.Amount))
            .ToList();

        var sold = 0;
        foreach (var (itemId, amount) in eligible)
        {
            // A stack that fails to sell is skipped and not counted; the loop keeps going.
            if (SellItem(player, itemId, amount)) sold++;
        }
        return sold;
    }

    /// <summary>
    /// The NPC buy price for one unit of <paramref name="def"/> — twice
    /// <see cref="SellPrice"/>.
    /// </summary>
    public static long BuyPrice(ItemDef def)
    {
        // Example: sell price 30 gives buy price 60.
        return SellPrice(def) * 2;
    }

    /// <summary>
    /// Buys <paramref name="amount"/> units of <paramref name="itemId"/> from the shop at
    /// <see cref="BuyPrice"/>: checks <see cref="InventoryService.HasSpaceFor"/> FIRST so a
    /// full inventory declines cleanly without charging, then spends gold (failing cleanly if
    /// short), then <see cref="InventoryService.AddItem"/>, emitting
    /// <see cref="GoldSpentEvent"/>/<see cref="ItemBoughtEvent"/>.
    /// </summary>
    public bool BuyItem(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (amount <= 0) return false;

        var def = _items.GetById(itemId);
        if (def is null) return false;

        // The space check uses only the item id, not amount.
        if (!_inventory.HasSpaceFor(player, itemId)) return false;

        long gold = BuyPrice(def) * amount;
        // A failed spend returns before AddItem, so nothing changes when the player is short of
        // gold.
        if (!_wallet.SpendGold(player, gold)) return false;

        _inventory.AddItem(player, itemId, amount);
        player.Events.Add(new GoldSpentEvent(player.Id, gold, "shop_buy"));
        player.Events.Add(new ItemBoughtEvent(player.Id, itemId, amount));
        return true;
    }
}
