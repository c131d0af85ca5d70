using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>One chip of a drop feed (gold or an item gained), drawn on <see cref="ChipColor"/>.</summary>
public sealed class CombatDropChipViewModel(string text, Color chipColor)
{
    public string Text { get; } = text;
    public Color ChipColor { get; } = chipColor;
}
