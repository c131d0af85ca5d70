namespace Solretec.App.ViewModels;

/// <summary>A group of the wiki's left list (Items, Combat, Skills) and its subcategories.</summary>
public sealed class WikiNavGroupViewModel(string name, IReadOnlyList<WikiNavSubcategoryViewModel> subcategories)
{
    public string Name { get; } = name;
    public IReadOnlyList<WikiNavSubcategoryViewModel> Subcategories { get; } = subcategories;
}
