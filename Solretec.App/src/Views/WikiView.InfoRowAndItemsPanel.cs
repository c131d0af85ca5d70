using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// User control displaying the Solretec wiki tab content.
/// </summary>
public partial class WikiView : UserControl
{
    /// <summary>
    /// Builds a styled info row control for wiki tab metadata.
    /// </summary>
    private static StackPanel BuildInfoRow(Binding labelBinding, Binding valueBinding) => new()
    {
        Orientation = Avalonia.Layout.Orientation.Horizontal,
        Spacing = 8,
        Children = {
            new TextBlock { [!TextBlock.TextProperty] = labelBinding, FontSize = 13,
                            Foreground = Application.Current?.FindResource("SolretecLabelBrush") as IBrush },
            new TextBlock { [!TextBlock.TextProperty] = valueBinding, FontSize = 13,
                            FontWeight = Avalonia.Media.FontWeight.SemiBold,
                            Foreground = BonusValueBrush }
        }
    };

    /// <summary>
    /// Builds the horizontal panel that lays out a compact strip of items.
    /// </summary>
    private static StackPanel BuildItemsPanel() => new()
    {
        Orientation = Avalonia.Layout.Orientation.Horizontal,
        Spacing = 4
    };
}
