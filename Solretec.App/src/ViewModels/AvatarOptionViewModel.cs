using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>A portrait to choose. The content has no portrait art, so the image is null and the button stays blank.</summary>
public sealed partial class AvatarOptionViewModel(PlayerAvatarDef avatar, bool isSelected, Action<AvatarOptionViewModel> select)
    : ObservableObject
{
    public string Id => avatar.Id;
    public string Name => avatar.DisplayName;
    public IImage? Image => null;

    [ObservableProperty] private bool _isSelected = isSelected;

    [RelayCommand]
    private void Select() => select(this);
}
