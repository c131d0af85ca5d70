using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// One auto-eat preset (Auto-Eat tier 3 and up): <see cref="Command"/> makes it the one auto-eat and auto-potion use;
/// the active one's editor renames it or deletes it while another remains.
/// </summary>
public sealed partial class AutoEatPresetOptionViewModel(
    AutoEatPreset preset, bool active, bool canDelete, Action<AutoEatPreset> select, Action<AutoEatPreset> delete) : ObservableObject
{
    public string Name
    {
        get => preset.Name;
        set => SetProperty(preset.Name, value, preset, (p, name) => p.Name = name);
    }

    public bool Active { get; } = active;
    public bool CanDelete { get; } = canDelete;
    public IRelayCommand Command { get; } = new RelayCommand(() => select(preset));

    [RelayCommand]
    private void Delete() => delete(preset);
}
