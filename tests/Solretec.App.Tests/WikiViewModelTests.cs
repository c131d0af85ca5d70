/*
 * Tests the wiki view model's search, entry details and back navigation over the real content,
 * each with a new game and player from NewWiki. A search or a category choice narrows
 * GroupedItems. Opening an entry swaps the gallery for one detail pane. GoBack walks the history
 * of detail pages, while Back returns to the gallery.
 */
using Solretec.App.ViewModels;
using Solretec.Core.Content.Models;

namespace Solretec.App.Tests;

public class WikiViewModelTests
{
    private static WikiViewModel NewWiki()
    {
        var game = new GameService(new TempPaths());
        game.CreatePlayer("Ann");
        return new WikiViewModel(game);
    }

    [Fact]
    public void SearchingFiltersTheEntriesAndClearingRestoresThem()
    {
        var wiki = NewWiki();
        // Copied with ToList so the unfiltered list can be compared after clearing.
        var before = wiki.GroupedItems.ToList();

        wiki.Query = "bow";

        Assert.NotEmpty(wiki.GroupedItems);
        Assert.All(wiki.GroupedItems, e => Assert.Contains("bow", e.DisplayTitle, StringComparison.OrdinalIgnoreCase));
        Assert.True(wiki.GroupedItems.Count < before.Count);

        wiki.ClearCommand.Execute(null);

        // Clearing restores the same entries in the same order and shows the gallery again.
        Assert.Equal(before, wiki.GroupedItems);
        Assert.True(wiki.ShowGallery);
    }

    [Fact]
    public void OpeningAnEntryShowsItsDetailPaneOnly()
    {
        var wiki = NewWiki();
        wiki.SelectGroupCommand.Execute(wiki.NavigationGroups.Single(g => g.Name == "Combat"));
        wiki.SelectedSubcategory = wiki.SelectedGroup!.Subcategories.Single(s => s.Name == "Enemies");

        // Opening an enemy entry fills only the enemy pane and leaves ItemDetailContent null.
        wiki.OpenPageCommand.Execute(wiki.GroupedItems.Single(e => e.DisplayTitle == "Ember Wolf"));

        Assert.True(wiki.IsEnemyDetailsContent);
        Assert.False(wiki.ShowGallery);
        Assert.Equal("Ember Wolf", wiki.EnemyDetailContent!.DetailName);
        Assert.Equal("Magic", wiki.EnemyDetailContent.DetailCounteredBy);
        Assert.True(wiki.EnemyDetailContent.DetailHasBurns);
        Assert.Null(wiki.ItemDetailContent);
    }

    [Fact]
    public void BackReturnsToThePreviousPane()
    {
        var wiki = NewWiki();
        var bars = wiki.GroupedItems.Single(e => e.DisplayTitle == "Copper Bar");
        wiki.OpenPageCommand.Execute(bars);
        var sword = bars.UsedIn.Single(l => l.Title == "Copper Sword");

        // Following a UsedIn link keeps the current entry in history, so GoBack returns to that
        // same object.
        wiki.NavigateCommand.Execute(sword);
        Assert.Equal("Copper Sword", wiki.ItemDetailContent!.Name);

        wiki.GoBackCommand.Execute(null);
        Assert.Same(bars, wiki.ItemDetailContent);

        // Back leaves the detail view entirely and empties the history.
        wiki.BackCommand.Execute(null);
        Assert.True(wiki.ShowGallery);
        Assert.False(wiki.CanGoBack);
    }
}
