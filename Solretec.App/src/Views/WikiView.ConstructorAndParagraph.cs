/*
 * Loads the view's markup when constructed and builds italic, wrapping paragraph blocks shown in
 * the muted text colour.
 */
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
        // A path-less binding shows the data context itself as the text.
        paragraph.Bind(TextBlock.TextProperty, new Binding());
        // Observing the resource updates the colour whenever that brush changes.
        paragraph.Bind(TextBlock.ForegroundProperty, paragraph.GetResourceObservable("SolretecTextMutedBrush"));
        return paragraph;
    }
}
