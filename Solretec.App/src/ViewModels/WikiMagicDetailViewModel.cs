namespace Solretec.App.ViewModels;

/// <summary>The magic article: every spell, each opening its own page.</summary>
public sealed class WikiMagicDetailViewModel(string title, IReadOnlyList<WikiSpellViewModel> spells)
{
    public string Title { get; } = title;
    public IReadOnlyList<string> Paragraphs { get; } = [];
    public IReadOnlyList<WikiSpellViewModel> Spells { get; } = spells;
}
