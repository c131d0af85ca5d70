namespace Solretec.App.ViewModels;

/// <summary>
/// A subcategory of a nav group: a gallery of <see cref="Entries"/> (<see cref="WikiPane.Gallery"/>) or the
/// article pane named by <see cref="Kind"/>.
/// </summary>
public sealed class WikiNavSubcategoryViewModel(string name, WikiPane kind, IReadOnlyList<WikiItemViewModel>? entries = null)
{
    public string Name { get; } = name;
    public WikiPane Kind { get; } = kind;
    public IReadOnlyList<WikiItemViewModel> Entries { get; } = entries ?? [];
    public int? Count => Kind == WikiPane.Gallery ? Entries.Count : null;
}
