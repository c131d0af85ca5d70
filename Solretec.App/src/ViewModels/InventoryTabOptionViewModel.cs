/*
 * A tab button that passes selection, renaming and filter toggling to the owning inventory page by
 * its index; the rename text is held here while editing and is only passed on when the rename is
 * committed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Solretec.App.ViewModels;

/// <summary>One inventory tab: choosing it, renaming it in place, opening its auto-filter, and a drop target for stacks.</summary>
public sealed partial class InventoryTabOptionViewModel(int index, string name, bool isActive, InventoryViewModel page) : ObservableObject
{
    public int Index { get; } = index;
    public string Name { get; } = name;
    public bool IsActive { get; } = isActive;

    [ObservableProperty] private bool _isRenaming;
    [ObservableProperty] private string _renameText = "";

    [RelayCommand]
    private void Select() => page.SelectTab(Index);

    [RelayCommand]
    private void BeginRename()
    {
        // Editing starts from the current name, so committing without typing leaves the name as it
        // was.
        RenameText = Name;
        IsRenaming = true;
    }

    [RelayCommand]
    private void CommitRename()
    {
        // Editing closes before the page renames and rebuilds its tabs, which creates a fresh
        // option for this index.
        IsRenaming = false;
        page.RenameTab(Index, RenameText);
    }

    [RelayCommand]
    private void CancelRename() => IsRenaming = false;

    [RelayCommand]
    private void ConfigureFilter() => page.ToggleFilter(Index);
}
