using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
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

    private static Control BuildArticle()
    {
        // Spacing stays zero so the vertical gaps come only from each child's bottom margin.
        var panel = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60),
        };

        var title = new TextBlock
        {
            FontSize = 28,
            FontWeight = FontWeight.Bold,
            Margin = new Thickness(0, 0, 0, 16),
        };
        title.Bind(TextBlock.TextProperty, new Binding(nameof(Title)));
        // The resource observable looks the brush up again when the theme resources change, so the
        // title keeps the current accent colour.
        title.Bind(TextBlock.ForegroundProperty, title.GetResourceObservable("SolretecAccentBrush"));
        panel.Children.Add(title);

        // The template ignores its arguments; each paragraph gets its text through bindings on the
        // item's DataContext.
        var paragraphs = new ItemsControl
        {
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildParagraph()),
        };
        // The path resolves against the view's DataContext; each item is a plain string.
        paragraphs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Paragraphs"));
        panel.Children.Add(paragraphs);

        var divider = new Border
        {
            Height = 1,
            Margin = new Thickness(0, 0, 0, 20),
        };
        divider.Bind(Border.BackgroundProperty, divider.GetResourceObservable("SolretecBorderBrush"));
        panel.Children.Add(divider);

        var spellsHeader = new TextBlock
        {
            Text = "SPELLS",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Margin = new Thickness(0, 0, 0, 12),
        };
        spellsHeader.Bind(TextBlock.ForegroundProperty, spellsHeader.GetResourceObservable("SolretecLabelBrush"));
        panel.Children.Add(spellsHeader);

        var spells = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiSpellViewModel>((_, _) => BuildSpellItem()),
        };
        spells.Bind(ItemsControl.ItemsSourceProperty, new Binding("Spells"));
        panel.Children.Add(spells);

        return panel;
    }

    private static Control BuildParagraph()
    {
        var paragraph = new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            TextWrapping = TextWrapping.Wrap,
            LineHeight = 22,
            Margin = new Thickness(0, 0, 0, 12),
        };
        // A binding with no path takes the DataContext itself, which here is the paragraph string.
        paragraph.Bind(TextBlock.TextProperty, new Binding());
        // Bound through the resource observable so a theme change recolours existing paragraphs.
        paragraph.Bind(TextBlock.ForegroundProperty, paragraph.GetResourceObservable("SolretecTextMutedBrush"));
        return paragraph;
    }
}
