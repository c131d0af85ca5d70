using System.Windows.Input;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One saved character in the list.</summary>
public sealed partial class ProfileSummaryViewModel(Player player, ProfileSelectViewModel owner) : ObservableObject
{
    public Player Player { get; } = player;
    public string Name => Player.Name;
    public int TotalLevel => GameService.TotalLevel(Player);
    public string DeleteWarning => $"Delete {Name} and all progress? This can't be undone.";

    [ObservableProperty] private bool _isConfirmingDelete;

    [RelayCommand]
    private void Select() => owner.Select(Player);

    [RelayCommand]
    private void RequestDelete() => IsConfirmingDelete = true;

    [RelayCommand]
    private void ConfirmDelete() => owner.Delete(this);

    [RelayCommand]
    private void CancelDelete() => IsConfirmingDelete = false;

    public IBrush? AvatarBorderBrush => null;
    public IImage? AvatarImage => null;
    public ICommand ChangeAvatarCommand => ProfileSelectViewModel.Later;
    public bool IsPickingAvatar => false;
    public List<AvatarOptionViewModel> AvatarOptions { get; } = [];
    public bool CanExport => false;
    public ICommand ExportCommand => ProfileSelectViewModel.Later;
}
