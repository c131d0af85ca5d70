/*
 * These tests cover PrayerViewModel. A prayer cannot be toggled on without points, which the altar
 * refills. An active prayer adds a combat modifier keyed by its id, and switching it off removes
 * that modifier. Selecting bones buries them over later ticks, using up the stack and granting
 * prayer XP.
 */
using Solretec.App.ViewModels;

namespace Solretec.App.Tests;

public class PrayerViewModelTests
{
    [Fact]
    public void PrayerToggledOnIsActiveAndOffRemovesIt()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        var vm = new PrayerViewModel(game);
        var stoneSkin = vm.PrayerCards.Single(c => c.Definition.Id == "stone_skin");

        // With no points the prayer stays off; the altar refills them.
        stoneSkin.ToggleCommand.Execute(null);
        Assert.DoesNotContain("stone_skin", p.Prayer.ActivePrayerIds);
        Assert.True(vm.HasRefillMessage);
        vm.PrayAtAltarCommand.Execute(null);

        stoneSkin.ToggleCommand.Execute(null);
        Assert.Contains("stone_skin", p.Prayer.ActivePrayerIds);
        // The modifier's SourceId is the prayer's id, which is how turning the prayer off finds
        // and removes it.
        Assert.Contains(p.CombatStats.Modifiers, m => m.SourceId == "stone_skin");
        Assert.True(stoneSkin.IsActive);

        stoneSkin.ToggleCommand.Execute(null);
        Assert.Empty(p.Prayer.ActivePrayerIds);
        Assert.DoesNotContain(p.CombatStats.Modifiers, m => m.SourceId == "stone_skin");
        Assert.False(stoneSkin.IsActive);
    }

    [Fact]
    public void BuryingBonesTakesThemAndGivesPrayerXp()
    {
        var game = new GameService(new TempPaths());
        var p = game.CreatePlayer("Ann");
        game.Inventory.AddItem(p, "bones", 2);
        var vm = new PrayerViewModel(game);
        var bones = vm.BoneCards.Single(b => b.Id == "bones");

        bones.SelectCommand.Execute(null);
        Assert.True(vm.ActivitySummary.IsVisible);
        // Ten seconds of ticks bury both bones. The 10 prayer XP works out to 5 per bone, and the
        // card's owned text drops to "0".
        game.Tick(DateTime.UtcNow.AddSeconds(10));

        Assert.Equal(0, game.Inventory.GetQuantity(p, "bones"));
        Assert.Equal(10, p.Skills.All["prayer"].Experience);
        Assert.Equal("0", bones.OwnedText);
    }
}
