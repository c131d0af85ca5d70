/*
 * These tests cover navigation in MainWindowViewModel. Choosing a sidebar item sets CurrentPage
 * and clears the selection in the other groups, and the home command clears both. A page left for
 * a skill tree stops refreshing until Back returns to it. The update banner compares a version
 * read from a feed file, named by an environment variable, with AppVersion.Current.
 */
using Solretec.App.ViewModels;

namespace Solretec.App.Tests;

public class MainWindowViewModelTests
{
    /// <summary>
    /// The empty page type only gives the sidebar factory something to return.
    /// </summary>
    private sealed class TestPage : ViewModelBase;

    [Fact]
    public void SelectingSidebarItemOpensItsPageAndLogoReturnsHome()
    {
        GameService.Current = new GameService(new TempPaths());
        var vm = new MainWindowViewModel();
        var page = new TestPage();
        // The factory returns the same instance, so Assert.Same can confirm that the item's page
        // became CurrentPage.
        var item = new SidebarItemViewModel("x", "Test", () => page);
        vm.GatheringItems.Add(item);
        // A reference item is selected first to show that picking a gathering item clears it.
        vm.SelectedReferenceItem = vm.ReferenceItems[0];

        vm.SelectedGatheringItem = item;

        Assert.Same(page, vm.CurrentPage);
        Assert.Null(vm.SelectedReferenceItem);

        vm.NavigateHomeCommand.Execute(null);

        Assert.Null(vm.CurrentPage);
        Assert.Null(vm.SelectedGatheringItem);
    }

    [Fact]
    public void APageLeftStopsRefreshingAndCatchesUpWhenBackReturnsToIt()
    {
        var game = GameService.Current = new GameService(new TempPaths());
        game.CreatePlayer("Ann");
        var vm = new MainWindowViewModel();
        vm.SelectedCharacterItem = vm.CharacterItems.Single(i => i.Label == "Shop");
        var shop = Assert.IsType<ShopViewModel>(vm.CurrentPage);
        // Opening the tree leaves the shop. The gold added and the tick after it must not reach
        // the shop's text, which stays "0".
        vm.OpenSkillTree("woodcutting");

        game.Wallet.AddGold(game.Player, 500);
        game.Tick(DateTime.UtcNow);
        Assert.Equal("0", shop.GoldBalanceText);

        Assert.IsType<SkillTreeViewModel>(vm.CurrentPage).BackCommand.Execute(null);
        Assert.Same(shop, vm.CurrentPage);
        // Back restores the same shop instance, and it catches up to the 500 gold added while it
        // was hidden.
        Assert.Equal("500", shop.GoldBalanceText);
    }

    [Fact]
    public void FromTheTreeClickingTheSkillsSidebarEntryOpensItsPageAgain()
    {
        GameService.Current = new GameService(new TempPaths());
        GameService.Current.CreatePlayer("Ann");
        var vm = new MainWindowViewModel();
        var woodcutting = vm.GatheringItems.Single(i => i.Label == "Woodcutting");
        vm.SelectedGatheringItem = woodcutting;
        Assert.IsType<WoodcuttingViewModel>(vm.CurrentPage).OpenSkillTreeCommand.Execute(null);
        Assert.IsType<SkillTreeViewModel>(vm.CurrentPage);

        // Selecting the item that is already selected must still navigate away from the tree.
        vm.SelectedGatheringItem = woodcutting;

        Assert.IsType<WoodcuttingViewModel>(vm.CurrentPage);
    }

    [Fact]
    public void UpdateBannerShowsOnlyForNewerVersion()
    {
        GameService.Current = new GameService(new TempPaths());
        var feed = Path.GetTempFileName();
        // The environment variable points the update feed at a temp file whose first line is a
        // version and whose second is a link. Version 99.0.0 counts as newer, while
        // AppVersion.Current does not.
        Environment.SetEnvironmentVariable(UpdateFeed.Setting, feed);

        File.WriteAllLines(feed, ["99.0.0", "https://example.invalid/solretec"]);
        Assert.True(new MainWindowViewModel().IsUpdateAvailable);

        File.WriteAllLines(feed, [AppVersion.Current, "https://example.invalid/solretec"]);
        Assert.False(new MainWindowViewModel().IsUpdateAvailable);

        // Clearing the variable keeps later window models from reading this feed file.
        Environment.SetEnvironmentVariable(UpdateFeed.Setting, null);
    }
}
