using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// The character screen: create a character, pick a saved one, delete one. Portraits, import/export,
/// migration, online play and log-out are a later issue: their buttons stay disabled and their lists empty.
/// </summary>
public sealed partial class ProfileSelectViewModel : ViewModelBase
{
    internal static readonly ICommand Later = new RelayCommand(() => { }, () => false);

    private readonly GameService _game;
    private readonly Action _chosen;
    private readonly Action<OfflineCatchUp?> _caughtUp;

    public ProfileSelectViewModel(GameService game, Action chosen, Action<OfflineCatchUp?> caughtUp)
    {
        _game = game;
        _chosen = chosen;
        _caughtUp = caughtUp;
        Profiles = new(game.LoadPlayers().Select(p => new ProfileSummaryViewModel(p, this)));
    }

    public ObservableCollection<ProfileSummaryViewModel> Profiles { get; }

    [ObservableProperty] private string _newCharacterName = "";
    [ObservableProperty] private string? _errorMessage;

    [RelayCommand]
    private void Create()
    {
        if (string.IsNullOrWhiteSpace(NewCharacterName))
        {
            ErrorMessage = "Enter a name.";
            return;
        }
        _game.CreatePlayer(NewCharacterName.Trim());
        _chosen();
    }

    internal void Select(Player player)
    {
        var caughtUp = _game.Select(player);
        _chosen();
        _caughtUp(caughtUp);
    }

    internal void Delete(ProfileSummaryViewModel profile)
    {
        _game.DeletePlayer(profile.Player);
        Profiles.Remove(profile);
    }

    public string AccountName => Environment.UserName;
    public ICommand LogOutCommand => Later;
    public bool ShowOnlinePrompt => false;
    public ICommand GoOnlineCommand => Later;
    public bool HasMigratableCharacters => false;
    public List<MigratableCharacterViewModel> MigratableCharacters { get; } = [];
    public bool CanImportFromFile => false;
    public ICommand ImportFromFileCommand => Later;
    public bool IsImportNamePending => false;
    public string ImportName { get; set; } = "";
    public ICommand ConfirmImportCommand => Later;
    public ICommand CancelImportCommand => Later;
    public List<AvatarOptionViewModel> AvatarOptions { get; } = [];
}
