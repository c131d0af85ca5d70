using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>One sidebar entry (App.SidebarItemTemplate.cs draws it).</summary>
public sealed partial class SidebarItemViewModel(string icon, string label, Func<ViewModelBase>? createPage = null) : ObservableObject
{
    public string Icon { get; } = icon;
    public string Label { get; } = label;

    /// <summary>Builds the entry's page; null while that page is not in the program yet.</summary>
    public Func<ViewModelBase>? CreatePage { get; } = createPage;

    [ObservableProperty]
    private bool _hasActiveAction;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NeedsBadge))]
    private string? _badgeText;

    public bool NeedsBadge => !string.IsNullOrEmpty(BadgeText);
}
