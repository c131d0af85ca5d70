/*
 * One companion row of the companions article, set once through init properties. A row for a
 * companion not yet found is drawn at half opacity.
 */
using Avalonia.Media;

namespace Solretec.App.ViewModels;

public sealed class WikiCompanionRowViewModel
{
    public IImage? Icon => null;
    public string Name { get; init; } = "";
    public string Skill { get; init; } = "";
    public int Level { get; init; }
    public int MaxLevel { get; init; }
    public string Rank { get; init; } = "";
    public bool IsFound { get; init; }
    public double EntryOpacity => IsFound ? 1.0 : 0.5;
}
