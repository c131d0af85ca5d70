namespace Solretec.App.ViewModels;

/// <summary>The companions article: the tier ladder and every companion with the player's level.</summary>
public sealed class WikiCompanionsDetailViewModel(string title, IReadOnlyList<WikiCompanionTierRowViewModel> tierRows, IReadOnlyList<WikiCompanionRowViewModel> companionRows)
{
    public string Title { get; } = title;
    public IReadOnlyList<string> Paragraphs { get; } = [];
    public IReadOnlyList<WikiCompanionTierRowViewModel> TierRows { get; } = tierRows;
    public IReadOnlyList<WikiCompanionRowViewModel> CompanionRows { get; } = companionRows;
}
