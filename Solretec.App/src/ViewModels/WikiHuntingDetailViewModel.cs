namespace Solretec.App.ViewModels;

/// <summary>The hunting article: the contract target of each area.</summary>
public sealed class WikiHuntingDetailViewModel(string title, IReadOnlyList<WikiHuntingAreaRowViewModel> huntingAreas)
{
    public string Title { get; } = title;
    public IReadOnlyList<string> Paragraphs { get; } = [];
    public IReadOnlyList<WikiHuntingAreaRowViewModel> HuntingAreas { get; } = huntingAreas;
}
