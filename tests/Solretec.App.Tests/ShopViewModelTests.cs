/*
 * These tests cover ShopViewModel purchases made through cards found by display name across all
 * tabs. They check the gold taken for a bulk buy, the warning badges on a refused buy, and owning
 * and equipping a title. They also check the Offline Hour card once the purchase limit is reached.
 */
using Solretec.App.ViewModels;
using Solretec.Core.Services;

namespace Solretec.App.Tests;

public class ShopViewModelTests
{
    private static ShopItemCardViewModel Card(ShopViewModel shop, string name) =>
        shop.Tabs.SelectMany(t => t.Items).Single(c => c.Item.DisplayName == name);

    [Fact]
    public void Buying100TakesTheCorePriceAndGivesTheItems()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Wallet.AddGold(player, 10_000);
        var shop = new ShopViewModel(game);

        Card(shop, "Rune Essence").Buy100Command.Execute(null);

        // The price comes from EconomyService, so the expected balance is 10,000 minus 100 times
        // that price whatever the price is.
        var price = EconomyService.BuyPrice(game.ItemDefinitions.GetById("rune_essence")!);
        Assert.Equal(10_000 - 100 * price, player.Wallet.Gold);
        Assert.Equal(100, game.Inventory.GetQuantity(player, "rune_essence"));
        // The balance text uses the "N0" number format of the same wallet value.
        Assert.Equal(player.Wallet.Gold.ToString("N0"), shop.GoldBalanceText);
    }

    [Fact]
    public void RefusedBuyChangesNothingAndTheCardSaysWhy()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Wallet.AddGold(player, 5);
        var shop = new ShopViewModel(game);
        var card = Card(shop, "Rune Essence");

        // Two essences cost more than the 5 gold held. The refused buy changes neither the gold
        // nor the inventory.
        card.QuantityText = "2";
        card.BuyCommand.Execute(null);

        Assert.Equal(5, player.Wallet.Gold);
        Assert.Equal(0, game.Inventory.GetQuantity(player, "rune_essence"));
        Assert.Equal("Not enough gold", card.WarningBadgeText);

        // Gold is still short, yet with capacity 0 the badge reads "Bag is full", so the bag
        // warning takes the badge's place.
        player.Inventory.Capacity = 0;
        card.BuyCommand.Execute(null);

        Assert.False(card.HasBagSpace);
        Assert.Equal("Bag is full", card.WarningBadgeText);
    }

    [Fact]
    public void BoughtTitleIsOwnedAndEquipsAndOfflineHoursShowMax()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Wallet.AddGold(player, 10_000);
        var shop = new ShopViewModel(game);
        var title = Card(shop, "Title: the Woodsman");

        title.BuyCommand.Execute(null);
        title.SecondaryActionCommand.Execute(null);

        Assert.True(title.IsOwnedIndicatorVisible);
        Assert.Equal("title_woodsman", player.Cosmetics.EquippedTitleId);
        Assert.Equal("Unequip", title.SecondaryActionText);

        // Owned hours are set to the limit directly, and the tick refreshes the cards so the badge
        // reads "Max".
        player.State.OfflineExtensionHoursOwned = OfflineExtensionService.MaxPurchases;
        game.Tick(DateTime.UtcNow);

        Assert.Equal("Max", Card(shop, "Offline Hour").WarningBadgeText);
    }
}
