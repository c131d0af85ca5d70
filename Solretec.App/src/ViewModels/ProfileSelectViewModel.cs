/*
 * Runs the character screen. The list of saved characters comes from GameService.LoadPlayers, and
 * each ProfileSummaryViewModel calls back into Select, Delete or Game on this owner. Creating or
 * picking a character calls the chosen callback, which leaves the screen, and picking also passes
 * on the offline catch-up that GameService.Select returns. Importing takes two steps: the file
 * path is held in _importPath, then a prompt asks for a name. While online, Reload also lists
 * local characters absent from the account, and each can be migrated, dismissed for this session,
 * or marked never to be asked about again.
 */
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// The character screen: create a character with a portrait, pick, export or delete a saved one, import one from a
/// file; and, through the sign-in server, play online, bring local characters into the account, and log out.
/// </summary>
public sealed partial class ProfileSelectViewModel : ViewModelBase
{
    /// <summary>
    /// Shared with ProfileSummaryViewModel's export, so importing and exporting offer the same JSON
    /// filter.
    /// </summary>
    internal static readonly FilePickerFileType SaveFileType = new("Solretec character") { Patterns = ["*.json"] };

    private readonly GameService _game;
    private readonly Action _chosen;
    private readonly Action<OfflineCatchUp?> _caughtUp;
    /// <summary>
    /// Ids dismissed in this session. They stay out of the migratable list on every Reload, but
    /// they last only as long as this view model.
    /// </summary>
    private readonly HashSet<Guid> _dismissed = [];
    private string? _importPath;

    public ProfileSelectViewModel(GameService game, Action chosen, Action<OfflineCatchUp?> caughtUp)
    {
        _game = game;
        _chosen = chosen;
        _caughtUp = caughtUp;
        // The first portrait starts selected, so Create has a selected portrait whenever the
        // content lists any. The callback runs on a click, after the list is assigned, and clears
        // every option except the clicked one.
        AvatarOptions = ContentDatabase.PlayerAvatars
            .Select((a, i) => new AvatarOptionViewModel(a, i == 0, o => { foreach (var other in AvatarOptions!) other.IsSelected = other == o; }))
            .ToList();
        Reload();
    }

    /// <summary>The main window's storage provider, which picks the files.</summary>
    internal static IStorageProvider? Storage =>
        (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow?.StorageProvider;

    /// <summary>True in the desktop program, whose main window picks the files.</summary>
    internal static bool CanPickFiles => Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime;

    internal GameService Game => _game;

    public ObservableCollection<ProfileSummaryViewModel> Profiles { get; } = [];

    [ObservableProperty] private string _newCharacterName = "";
    [ObservableProperty] private string? _errorMessage;

    public IReadOnlyList<AvatarOptionViewModel> AvatarOptions { get; }

    [RelayCommand]
    private void Create()
    {
        if (string.IsNullOrWhiteSpace(NewCharacterName))
        {
            ErrorMessage = "Enter a name.";
            return;
        }
        // The name is trimmed only after the blank check, so surrounding spaces are dropped. The
        // save is started without awaiting it, and the screen is left at once.
        var player = _game.CreatePlayer(NewCharacterName.Trim());
        player.AvatarId = AvatarOptions.First(a => a.IsSelected).Id;
        _ = _game.SaveAsync();
        _chosen();
    }

    internal void Select(Player player)
    {
        // The screen is left first, and then the catch-up result is handed on.
        var caughtUp = _game.Select(player);
        _chosen();
        _caughtUp(caughtUp);
    }

    internal void Delete(ProfileSummaryViewModel profile)
    {
        _game.DeletePlayer(profile.Player);
        Profiles.Remove(profile);
    }

    // Import from a file: pick it, then name the new character.

    public bool CanImportFromFile => CanPickFiles;

    [ObservableProperty] private bool _isImportNamePending;
    [ObservableProperty] private string _importName = "";

    [RelayCommand]
    private async Task ImportFromFile()
    {
        var files = await Storage!.OpenFilePickerAsync(new() { Title = "Import character", FileTypeFilter = [SaveFileType] });
        // A cancelled picker returns no files and nothing happens. A file without a local path is
        // ignored as well.
        if (files.Count > 0 && files[0].TryGetLocalPath() is { } path) ImportFrom(path);
    }

    /// <summary>Asks for the name of the character in the exported file at <paramref name="path"/>.</summary>
    public void ImportFrom(string path)
    {
        _importPath = path;
        ImportName = "";
        IsImportNamePending = true;
    }

    [RelayCommand]
    private void ConfirmImport()
    {
        if (string.IsNullOrWhiteSpace(ImportName))
        {
            ErrorMessage = "Enter a name.";
            return;
        }
        // The new summary is added to the list directly, not through Reload. The error is cleared
        // only on success, and CancelImport then closes the name prompt.
        Profiles.Add(new(_game.Import(_importPath!, ImportName.Trim()), this));
        ErrorMessage = null;
        CancelImport();
    }

    [RelayCommand]
    private void CancelImport()
    {
        _importPath = null;
        IsImportNamePending = false;
    }

    // Online play through the sign-in server.

    public string AccountName => SignInServer.AccountName ?? Environment.UserName;

    public bool ShowOnlinePrompt => SignInServer.IsAvailable && !_game.IsOnline;

    public ObservableCollection<MigratableCharacterViewModel> MigratableCharacters { get; } = [];

    public bool HasMigratableCharacters => MigratableCharacters.Count > 0;

    [RelayCommand]
    private void GoOnline()
    {
        // Signs in under the operating-system user name, which is also the name AccountName falls
        // back to until the server reports one.
        SignInServer.SignIn(Environment.UserName);
        _game.UseOnlineSaves(true);
        Reload();
    }

    [RelayCommand(CanExecute = nameof(CanLogOut))]
    private void LogOut()
    {
        SignInServer.SignOut();
        _game.UseOnlineSaves(false);
        Reload();
    }

    private bool CanLogOut() => _game.IsOnline;

    internal async Task Migrate(MigratableCharacterViewModel character)
    {
        // The save is awaited before the character moves from the migratable list into Profiles.
        await _game.SaveAsync(character.Player);
        MigratableCharacters.Remove(character);
        Profiles.Add(new(character.Player, this));
        // HasMigratableCharacters is computed from the collection, so its change has to be raised
        // by hand.
        OnPropertyChanged(nameof(HasMigratableCharacters));
    }

    internal void Dismiss(MigratableCharacterViewModel character)
    {
        _dismissed.Add(character.Player.Id);
        MigratableCharacters.Remove(character);
        OnPropertyChanged(nameof(HasMigratableCharacters));
    }

    internal void NeverAsk(MigratableCharacterViewModel character)
    {
        // Recorded through GameService, so later Reloads skip this character too, unlike a plain
        // Dismiss.
        _game.NeverMigrate(character.Player);
        Dismiss(character);
    }

    /// <summary>The characters of the saves in use; when online, also the local ones not yet in the account.</summary>
    private void Reload()
    {
        Profiles.Clear();
        foreach (var player in _game.LoadPlayers()) Profiles.Add(new(player, this));
        MigratableCharacters.Clear();
        if (_game.IsOnline)
        {
            // Skips characters marked never to migrate, those dismissed in this session, and those
            // whose id is already among the account's profiles.
            var skip = _game.NeverMigrateIds().Concat(_dismissed).Concat(Profiles.Select(p => p.Player.Id)).ToHashSet();
            foreach (var player in _game.LoadLocalPlayers().Where(p => !skip.Contains(p.Id)))
                MigratableCharacters.Add(new(player, this));
        }
        // These properties are computed, so their changes are raised by hand. LogOut's CanExecute
        // reads IsOnline, so it must be re-queried after each switch.
        OnPropertyChanged(nameof(HasMigratableCharacters));
        OnPropertyChanged(nameof(ShowOnlinePrompt));
        OnPropertyChanged(nameof(AccountName));
        LogOutCommand.NotifyCanExecuteChanged();
    }
}
