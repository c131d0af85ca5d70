namespace Solretec.App.ViewModels;

/// <summary>One bonus line of the wiki and gear pages: a stat name and its formatted value.</summary>
public sealed class WikiStatBonusViewModel(string label, string value)
{
    public string Label { get; } = label;
    public string Value { get; } = value;
}
