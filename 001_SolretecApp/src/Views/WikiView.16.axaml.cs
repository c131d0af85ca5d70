using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    /// <summary>
    /// Spacing is zero because every child sets its own bottom margin to space the sections.
    /// </summary>
    private Control BuildArticlePanel()
    {
        var panel = new StackPanel
        {
            Spacing = 0.0,
            Margin = new Thickness(40.0, 36.0, 40.0, 60.0)
        };

        var title = new TextBlock
        {
            FontSize = 28.0,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecAccentBrush"),
            Margin = new Thickness(0.0, 0.0, 0.0, 16.0)
        };
        // Title, Paragraphs and HuntingAreas resolve against the view's data context.
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        panel.Children.Add(title);

        var paragraphs = new ItemsControl
        {
            Margin = new Thickness(0.0, 0.0, 0.0, 24.0),
            ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildParagraph())
        };
        paragraphs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Paragraphs"));
        panel.Children.Add(paragraphs);

        var divider = new Border
        {
            Height = 1.0,
            Background = FindBrush("SolretecBorderBrush"),
            Margin = new Thickness(0.0, 0.0, 0.0, 20.0)
        };
        panel.Children.Add(divider);

        var areasLabel = new TextBlock
        {
            Text = "CONTRACT TARGETS BY AREA",
            FontSize = 10.0,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1.0,
            Foreground = FindBrush("SolretecLabelBrush"),
            Margin = new Thickness(0.0, 0.0, 0.0, 12.0)
        };
        panel.Children.Add(areasLabel);

        var huntingAreas = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiHuntingAreaRowViewModel>((_, _) => BuildHuntingAreaRow())
        };
        huntingAreas.Bind(ItemsControl.ItemsSourceProperty, new Binding("HuntingAreas"));
        panel.Children.Add(huntingAreas);

        return panel;
    }

    private Control BuildParagraph()
    {
        var paragraph = new TextBlock
        {
            FontSize = 14.0,
            FontStyle = FontStyle.Italic,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            LineHeight = 22.0,
            Margin = new Thickness(0.0, 0.0, 0.0, 12.0)
        };
        // An empty binding path binds to the data context itself, which for each paragraph item is
        // the string.
        paragraph.Bind(TextBlock.TextProperty, new Binding());
        return paragraph;
    }

    private IBrush? FindBrush(string key)
    {
        // The control's own resource lookup runs first so a brush defined on this view or an
        // ancestor overrides the application-wide one; the result is null when neither has the key
        // or the resource is not a brush.
        return (this.FindResource(key) ?? Application.Current?.FindResource(key)) as IBrush;
    }
}
