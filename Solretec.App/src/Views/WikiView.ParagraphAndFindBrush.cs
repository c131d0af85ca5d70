/*
 * Builds an italic, muted, wrapping paragraph block bound to its data context, with brushes looked
 * up first in the view's resources, then in the application's.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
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
        // A binding with no path uses the DataContext itself as the text.
        paragraph.Bind(TextBlock.TextProperty, new Binding());
        return paragraph;
    }

    private IBrush? FindBrush(string key)
    {
        // Yields null when neither scope has the key or the found value is not a brush.
        return (this.FindResource(key) ?? Application.Current?.FindResource(key)) as IBrush;
    }
}
