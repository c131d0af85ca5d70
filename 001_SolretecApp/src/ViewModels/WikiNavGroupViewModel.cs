using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>A group of the wiki's left list (Items, Combat, Skills) and its subcategories.</summary>
public sealed partial class WikiNavGroupViewModel(string name, IReadOnlyList<WikiNavSubcategoryViewModel> subcategories) : ObservableObject
{
    public string Name { get; } = name;
    public IReadOnlyList<WikiNavSubcategoryViewModel> Subcategories { get; } = subcategories;
    [ObservableProperty] private bool _isSelected;
}
