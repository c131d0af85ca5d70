using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    /// Returns null when the key is missing or the resource isn't a brush; the element then just
    /// gets no brush instead of throwing.
    /// </summary>
    private IBrush? FindBrush(string key) => this.FindResource(key) as IBrush;

    /// <summary>
    /// Builds the whole page in code: back link, title, mechanics list, divider, heading and XP
    /// sections, top to bottom in that order.
    /// </summary>
    private Control BuildPageContent()
    {
        var panel = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60)
        };

        var backText = new TextBlock
        {
            FontSize = 13,
            Foreground = FindBrush("SolretecLabelBrush")
        };
        // The ElementName binding reaches past this control's own DataContext to the element named
        // WikiRoot, so the back label and command come from that root's view model rather than the
        // page item.
        backText.Bind(TextBlock.TextProperty, new Binding("DataContext.BackLabel") { ElementName = "WikiRoot" });

        var backButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 20),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            Content = backText
        };
        backButton.Bind(Button.CommandProperty, new Binding("DataContext.BackCommand") { ElementName = "WikiRoot" });
        panel.Children.Add(backButton);

        var title = new TextBlock
        {
            FontSize = 28,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecAccentBrush"),
            Margin = new Thickness(0, 0, 0, 16)
        };
        // Title, MechanicsBlocks and KeyNumberSections bind relative to the inherited DataContext,
        // unlike the back button, which is pinned to WikiRoot.
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        panel.Children.Add(title);

        var mechanics = new ItemsControl
        {
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<WikiMechanicsBlockViewModel>((_, _) => BuildMechanicsBlock())
        };
        mechanics.Bind(ItemsControl.ItemsSourceProperty, new Binding("MechanicsBlocks"));
        panel.Children.Add(mechanics);

        panel.Children.Add(new Border
        {
            Height = 1,
            Background = FindBrush("SolretecBorderBrush"),
            Margin = new Thickness(0, 0, 0, 20)
        });

        panel.Children.Add(new TextBlock
        {
            Text = "XP TABLE",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Foreground = FindBrush("SolretecLabelBrush"),
            Margin = new Thickness(0, 0, 0, 12)
        });

        var keyNumbers = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiKeyNumberSectionViewModel>((_, _) => BuildKeyNumberSection())
        };
        keyNumbers.Bind(ItemsControl.ItemsSourceProperty, new Binding("KeyNumberSections"));
        panel.Children.Add(keyNumbers);

        return panel;
    }

    private Control BuildMechanicsBlock()
    {
        var panel = new Panel
        {
            Margin = new Thickness(0, 0, 0, 12)
        };

        var prose = new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            LineHeight = 22
        };
        prose.Bind(TextBlock.TextProperty, new Binding("Text"));
        // Prose and the formula box are stacked in one Panel; each binds visibility to IsFormula
        // with opposite sense, so exactly one shows per block.
        prose.Bind(Visual.IsVisibleProperty, new Binding("!IsFormula"));
        panel.Children.Add(prose);

        var formulaText = new TextBlock
        {
            FontFamily = new FontFamily("Cascadia Code,Consolas,Menlo,monospace"),
            FontSize = 13.5,
            Foreground = FindBrush("SolretecAccentBrush"),
            TextWrapping = TextWrapping.Wrap
        };
        formulaText.Bind(TextBlock.TextProperty, new Binding("Text"));

        var formula = new Border
        {
            Background = FindBrush("SolretecIconBgBrush"),
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(14, 10, 14, 10),
            Child = formulaText
        };
        formula.Bind(Visual.IsVisibleProperty, new Binding("IsFormula"));
        panel.Children.Add(formula);

        return panel;
    }
}
