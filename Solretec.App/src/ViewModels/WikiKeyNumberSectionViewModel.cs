namespace Solretec.App.ViewModels;

/// <summary>A titled list of key numbers under a mechanics article.</summary>
public sealed class WikiKeyNumberSectionViewModel(string title, IReadOnlyList<WikiMechanicsBlockViewModel> blocks)
{
    public string Title { get; } = title;
    public IReadOnlyList<WikiMechanicsBlockViewModel> Blocks { get; } = blocks;
}
