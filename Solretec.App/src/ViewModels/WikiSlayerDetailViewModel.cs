namespace Solretec.App.ViewModels;

/// <summary>The slayer article: the monsters that need a Slayer level.</summary>
public sealed class WikiSlayerDetailViewModel(string viewTitle, IReadOnlyList<WikiSlayerMonsterRowViewModel> categoryRows)
{
    public string ViewTitle { get; } = viewTitle;
    public IReadOnlyList<string> Rows { get; } = [];
    public IReadOnlyList<WikiSlayerMonsterRowViewModel> CategoryRows { get; } = categoryRows;
}
