using CommunityToolkit.Mvvm.Input;

namespace Solretec.App.ViewModels;

/// <summary>One choice of an inventory tab's auto-filter.</summary>
public sealed partial class TabFilterChipViewModel(string label, bool isActive, Action select)
{
    public string Label { get; } = label;
    public bool IsActive { get; } = isActive;

    [RelayCommand]
    private void Select() => select();
}
