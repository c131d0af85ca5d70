using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    /// <summary>
    /// Builds the page tree in code, so this needs Application.Current and runs the resource
    /// lookups each time it is called. The brushes are assigned as fixed values, not resource
    /// bindings, so a later change to those resource entries will not reach controls that were
    /// already built. The back button binds through the enclosing WikiView, while the title and
    /// both lists bind to the inherited DataContext.
    /// </summary>
    private Control BuildContent()
    {
        // Spacing stays 0 because each child sets its own bottom margin as the gap below it. For
        // example, the button leaves 20 above the title, the title 16, the paragraph list 24 and
        // the divider 20.
        var panel = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60),
        };

        // Back button
        panel.Children.Add(new Button
        {
            Content = new TextBlock
            {
                FontSize = 13,
                Foreground = (IBrush)Application.Current!.Resources["SolretecLabelBrush"]!,
                [!TextBlock.TextProperty] =
                    new Binding("DataContext.BackLabel") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } },
            },
            [!Button.CommandProperty] = new Binding("DataContext.BackCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } },
            Background = new ImmutableSolidColorBrush(Colors.Transparent),
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 20),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
        });

        // Page title
        panel.Children.Add(new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("ViewTitle"),
            FontSize = 28,
            FontWeight = FontWeight.Bold,
            Foreground = (IBrush)Application.Current!.Resources["SolretecAccentBrush"]!,
            Margin = new Thickness(0, 0, 0, 16),
        });

        // Text paragraphs
        panel.Children.Add(new ItemsControl
        {
            [!ItemsControl.ItemsSourceProperty] = new Binding("Rows"),
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<string>((_, _) =>
                new TextBlock
                {
                    [!TextBlock.TextProperty] = new Binding(),
                    FontSize = 14,
                    FontStyle = FontStyle.Italic,
                    Foreground = (IBrush)Application.Current!.Resources["SolretecTextMutedBrush"]!,
                    TextWrapping = TextWrapping.Wrap,
                    LineHeight = 22,
                    Margin = new Thickness(0, 0, 0, 12),
                }, supportsRecycling: true),
        });

        // Divider
        panel.Children.Add(new Border
        {
            Height = 1,
            Background = (IBrush)Application.Current!.Resources["SolretecBorderBrush"]!,
            Margin = new Thickness(0, 0, 0, 20),
        });

        // Label
        panel.Children.Add(new TextBlock
        {
            Text = "SLAYER MONSTERS",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            Foreground = (IBrush)Application.Current!.Resources["SolretecLabelBrush"]!,
            LetterSpacing = 1,
            Margin = new Thickness(0, 0, 0, 12),
        });

        // Category rows
        panel.Children.Add(new ItemsControl
        {
            [!ItemsControl.ItemsSourceProperty] = new Binding("CategoryRows"),
            ItemTemplate = new FuncDataTemplate<WikiSlayerMonsterRowViewModel>((_, _) =>
                BuildSlayerMonsterRow(), supportsRecycling: true),
        });

        // Children were added top to bottom, and that order is the order they appear on screen.
        return panel;
    }
}
