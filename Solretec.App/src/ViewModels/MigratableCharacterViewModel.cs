/*
 * Wraps one local character for the import list; its commands hand the character back to the
 * owning profile page, which carries out the migration, the dismissal or the opt-out.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>A local character offered for import into the online account signed in.</summary>
public sealed partial class MigratableCharacterViewModel(Player player, ProfileSelectViewModel owner) : ObservableObject
{
    public Player Player { get; } = player;
    public string Name => Player.Name;
    public int TotalLevel => GameService.TotalLevel(Player);

    [ObservableProperty] private string? _error;
    [ObservableProperty] private bool _isBusy;

    [RelayCommand]
    private async Task Import()
    {
        // The card shows as busy for the length of the migration; an IOException from it becomes
        // the card's Error text, and busy is cleared after that catch.
        IsBusy = true;
        try
        {
            await owner.Migrate(this);
        }
        catch (IOException e)
        {
            Error = e.Message;
        }
        IsBusy = false;
    }

    [RelayCommand]
    private void Dismiss() => owner.Dismiss(this);

    [RelayCommand]
    private void NeverAsk() => owner.NeverAsk(this);
}
