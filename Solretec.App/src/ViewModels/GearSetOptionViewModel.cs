using CommunityToolkit.Mvvm.Input;

namespace Solretec.App.ViewModels;

/// <summary>One of the Gear page's three gear-set buttons.</summary>
public sealed partial class GearSetOptionViewModel(int index, bool active, GearViewModel page)
{
    public string DisplayTitle { get; } = (index + 1).ToString();
    public bool Active { get; } = active;

    [RelayCommand]
    private void Switch() => page.SwitchSet(index);
}
