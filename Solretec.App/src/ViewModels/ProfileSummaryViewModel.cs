/*
 * Shows one saved character and forwards its actions to the owning ProfileSelectViewModel. Select
 * and ConfirmDelete call back into the owner, while portrait choice and export use the owner's
 * GameService. Deleting takes two clicks: RequestDelete raises a confirm prompt, which
 * ConfirmDelete or CancelDelete then resolves.
 */
using Avalonia.Media;
using Avalonia.Platform.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One saved character in the list.</summary>
public sealed partial class ProfileSummaryViewModel : ObservableObject
{
    private readonly ProfileSelectViewModel _owner;

    public ProfileSummaryViewModel(Player player, ProfileSelectViewModel owner)
    {
        Player = player;
        _owner = owner;
        // Each option is created already selected when its id matches the player's saved portrait.
        AvatarOptions = ContentDatabase.PlayerAvatars
            .Select(a => new AvatarOptionViewModel(a, a.Id == player.AvatarId, ChooseAvatar))
            .ToList();
    }

    public Player Player { get; }
    public string Name => Player.Name;
    public int TotalLevel => GameService.TotalLevel(Player);
    public string DeleteWarning => $"Delete {Name} and all progress? This can't be undone.";

    [ObservableProperty] private bool _isConfirmingDelete;

    [RelayCommand]
    private void Select() => _owner.Select(Player);

    [RelayCommand]
    private void RequestDelete() => IsConfirmingDelete = true;

    [RelayCommand]
    private void ConfirmDelete() => _owner.Delete(this);

    [RelayCommand]
    private void CancelDelete() => IsConfirmingDelete = false;

    /// <summary>The equipped portrait border's colour; none equipped leaves the border unset.</summary>
    public IBrush? AvatarBorderBrush => Player.Cosmetics.EquippedPortraitBorderId is { } id
        && _owner.Game.CosmeticDefinitions.GetById(id)?.Value is { } colour ? Brush.Parse(colour) : null;

    /// <summary>The content has no portrait art: the portrait stays a blank placeholder.</summary>
    public IImage? AvatarImage => null;

    public IReadOnlyList<AvatarOptionViewModel> AvatarOptions { get; }

    /// <summary>
    /// Toggled by ChangeAvatar and cleared again once a portrait is chosen.
    /// </summary>
    [ObservableProperty] private bool _isPickingAvatar;

    [RelayCommand]
    private void ChangeAvatar() => IsPickingAvatar = !IsPickingAvatar;

    private void ChooseAvatar(AvatarOptionViewModel option)
    {
        // The portrait id is stored, the highlight moves to the chosen option and the picker
        // closes. Then a save of this player alone is started without awaiting it.
        Player.AvatarId = option.Id;
        foreach (var o in AvatarOptions) o.IsSelected = o == option;
        IsPickingAvatar = false;
        _ = _owner.Game.SaveAsync(Player);
    }

    public bool CanExport => ProfileSelectViewModel.CanPickFiles;

    [RelayCommand]
    private async Task Export()
    {
        // Suggests the character's name with a .json extension, which matches the filter that
        // import uses.
        var file = await ProfileSelectViewModel.Storage!.SaveFilePickerAsync(new()
        {
            Title = "Export character",
            SuggestedFileName = Name + ".json",
            DefaultExtension = "json",
            FileTypeChoices = [ProfileSelectViewModel.SaveFileType],
        });
        // A cancelled dialog returns null, and nothing is written.
        if (file?.TryGetLocalPath() is { } path) ExportTo(path);
    }

    /// <summary>Writes this character's save to <paramref name="path"/>.</summary>
    public void ExportTo(string path) => _owner.Game.Export(Player, path);
}
