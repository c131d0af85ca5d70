/*
 * One step of the companion tier ladder: a tier label, its level threshold and its XP badge.
 */
namespace Solretec.App.ViewModels;

public sealed class WikiCompanionTierRowViewModel(string label, string value, string badge)
{
    public string Label { get; } = label;
    public string Value { get; } = value;
    public string Badge { get; } = badge;
}
