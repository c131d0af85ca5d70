/*
 * These tests cover the profile-select screen: export and import, avatar choice, delete
 * confirmation, and moving local characters to an online account. Each persistence check saves
 * first, then loads through a new GameService on the same paths, so it reads what was written to
 * disk.
 */
using System.Text.Json;
using Solretec.App.ViewModels;

namespace Solretec.App.Tests;

public class ProfileSelectTests
{
    /// <summary>
    /// The two callbacks do nothing, so the tests only observe the screen's own state.
    /// </summary>
    private static ProfileSelectViewModel Screen(GameService game) => new(game, () => { }, _ => { });

    [Fact]
    public async Task ExportThenImportGivesSamePlayerUnderNewNameWithNewId()
    {
        var paths = new TempPaths();
        var game = new GameService(paths);
        var ann = game.CreatePlayer("Ann");
        game.Skills.AddExperience(ann, "woodcutting", 5000, DateTime.UtcNow);
        game.Inventory.AddItem(ann, "pine_logs", 7);
        await game.SaveAsync();
        var file = Path.GetTempFileName();
        var vm = Screen(game);

        vm.Profiles.Single().ExportTo(file);
        // Importing leaves a name pending until ImportName is set and confirmed. The copy then
        // gets a new Id but the same skills and inventory.
        vm.ImportFrom(file);
        vm.ImportName = "Bea";
        vm.ConfirmImportCommand.Execute(null);
        await game.SaveAsync();

        Assert.False(vm.IsImportNamePending);
        var bea = new GameService(paths).LoadPlayers().Single(p => p.Name == "Bea");
        Assert.NotEqual(ann.Id, bea.Id);
        Assert.Equal(Json(ann.Skills), Json(bea.Skills));
        Assert.Equal(Json(ann.Inventory), Json(bea.Inventory));
        Assert.Contains(vm.Profiles, p => p.Player.Id == bea.Id);
    }

    [Fact]
    public async Task PortraitChosenOnCreateAndChangedLaterIsSaved()
    {
        var paths = new TempPaths();
        var game = new GameService(paths);
        var vm = Screen(game);
        vm.NewCharacterName = "Ann";
        // The avatar chosen before Create must be the one saved on the new character.
        vm.AvatarOptions[2].SelectCommand.Execute(null);
        vm.CreateCommand.Execute(null);
        await game.SaveAsync();
        Assert.Equal(vm.AvatarOptions[2].Id, new GameService(paths).LoadPlayers().Single().AvatarId);

        // A new screen over the same game shows the saved profile, and its avatar can be changed.
        var profile = Screen(game).Profiles.Single();
        profile.ChangeAvatarCommand.Execute(null);
        Assert.True(profile.IsPickingAvatar);
        // Choosing option 1 closes the picker and moves the selection from option 2 to option 1.
        profile.AvatarOptions[1].SelectCommand.Execute(null);
        await game.SaveAsync();

        Assert.False(profile.IsPickingAvatar);
        Assert.True(profile.AvatarOptions[1].IsSelected);
        Assert.False(profile.AvatarOptions[2].IsSelected);
        Assert.Equal(profile.AvatarOptions[1].Id, new GameService(paths).LoadPlayers().Single().AvatarId);
    }

    [Fact]
    public async Task CancelOnDeleteKeepsTheSaveAndConfirmDeletesIt()
    {
        var paths = new TempPaths();
        var game = new GameService(paths);
        game.CreatePlayer("Ann");
        await game.SaveAsync();
        var vm = Screen(game);
        var profile = vm.Profiles.Single();

        // Cancelling a delete request keeps the save on disk. Confirming removes the profile from
        // the list and from storage.
        profile.RequestDeleteCommand.Execute(null);
        Assert.True(profile.IsConfirmingDelete);
        profile.CancelDeleteCommand.Execute(null);

        Assert.False(profile.IsConfirmingDelete);
        Assert.Single(new GameService(paths).LoadPlayers());

        profile.RequestDeleteCommand.Execute(null);
        profile.ConfirmDeleteCommand.Execute(null);

        Assert.Empty(vm.Profiles);
        Assert.Empty(new GameService(paths).LoadPlayers());
    }

    [Fact]
    public async Task OnlineAccountImportsLocalCharactersAndNeverAskedOnesStayOffTheList()
    {
        // Each run gets a unique server folder under the temp directory, and the setting points
        // sign-in at it.
        var server = Path.Combine(Path.GetTempPath(), "solretec-tests", "server-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable(SignInServer.Setting, server);
        var game = new GameService(new TempPaths());
        foreach (var name in new[] { "Ann", "Bea", "Cy" }) game.CreatePlayer(name);
        await game.SaveAsync();
        var vm = Screen(game);
        // With local characters saved, the screen offers to go online.
        Assert.True(vm.ShowOnlinePrompt);

        vm.GoOnlineCommand.Execute(null);

        Assert.False(vm.ShowOnlinePrompt);
        // Once online, the profile list starts empty, and all three local characters are offered
        // for migration.
        Assert.Empty(vm.Profiles);
        Assert.Equal(3, vm.MigratableCharacters.Count);
        // Importing, "never ask" and dismissing each take a character off the migration list. Only
        // the imported one becomes an online profile.
        await vm.MigratableCharacters.Single(c => c.Name == "Ann").ImportCommand.ExecuteAsync(null);
        vm.MigratableCharacters.Single(c => c.Name == "Bea").NeverAskCommand.Execute(null);
        vm.MigratableCharacters.Single(c => c.Name == "Cy").DismissCommand.Execute(null);
        Assert.False(vm.HasMigratableCharacters);
        Assert.Equal("Ann", vm.Profiles.Single().Name);

        // Logging out shows the three local profiles again. Going online once more offers only the
        // dismissed Cy. Bea stays hidden, and Ann is already imported.
        vm.LogOutCommand.Execute(null);
        Assert.Equal(3, vm.Profiles.Count);
        vm.GoOnlineCommand.Execute(null);
        Assert.Equal("Cy", Screen(game).MigratableCharacters.Single().Name);
        // A service on unrelated TempPaths loads only Ann, the imported character.
        Assert.Equal("Ann", new GameService(new TempPaths()).LoadPlayers().Single().Name);

        // Clearing the setting keeps later tests off this server folder.
        Environment.SetEnvironmentVariable(SignInServer.Setting, null);
    }

    private static string Json(object value) => JsonSerializer.Serialize(value);
}
