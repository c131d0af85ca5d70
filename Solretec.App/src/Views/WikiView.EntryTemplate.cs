/*
 * Supplies the view's constructor and a shared data template that shows an item's Label and Value
 * as two small text blocks colored from theme resources.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView() => InitializeComponent();

    // A caption followed by its highlighted value, laid out on one line.
    private static readonly FuncDataTemplate<object> EntryTemplate = new((_, _) =>
    {
        var panel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
        };

        var label = new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("Label"),
            FontSize = 12,
        };
        // Bound through a resource observable, so the brush updates if the resource changes.
        label.Bind(TextBlock.ForegroundProperty, label.GetResourceObservable("SolretecLabelBrush"));
        panel.Children.Add(label);

        var value = new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("Value"),
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
        };
        value.Bind(TextBlock.ForegroundProperty, value.GetResourceObservable("SolretecAccentBrush"));
        panel.Children.Add(value);

        return panel;
    });
}
