namespace Solretec.App.ViewModels;

/// <summary>The firemaking article: each log with its level, XP and the fire time it gives.</summary>
public sealed class WikiBurnSkillDetailViewModel(string title, IReadOnlyList<WikiStatBonusViewModel> logs)
{
    public string Title { get; } = title;
    public IReadOnlyList<string> Paragraphs { get; } = [];
    public IReadOnlyList<WikiStatBonusViewModel> Logs { get; } = logs;
}
