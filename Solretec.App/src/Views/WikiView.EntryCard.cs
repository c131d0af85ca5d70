/*
 * Builds in code the card for one wiki entry: a bordered panel holding a header row (icon, title,
 * difficulty and process verdicts), an italic description and a horizontal row of stat bonuses.
 * All text and the icon come from bindings by property name, so the card shows whatever
 * DataContext it receives, and BuildStatBonusItem builds each bonus. Brushes are looked up from
 * application resources once, when the card is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    private static Control BuildEntryCard()
    {
        // Yields null when there is no current application, the key is absent or the resource is
        // not a brush, leaving that element without the brush.
        static IBrush? Brush(string key) =>
            Application.Current is { } app && app.TryFindResource(key, out var value) ? value as IBrush : null;

        var border = new Border
        {
            Background = Brush("SolretecPanelBrush"),
            BorderBrush = Brush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12),
            Margin = new Thickness(0, 0, 0, 8)
        };

        var stack = new StackPanel { Spacing = 6 };
        border.Child = stack;

        // The icon and both verdicts size to their content, and the star column gives the title
        // whatever width is left.
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto") };
        stack.Children.Add(header);

        var icon = new Image
        {
            Width = 22,
            Height = 22,
            Stretch = Stretch.Uniform,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 10, 0)
        };
        Grid.SetColumn(icon, 0);
        icon.Bind(Image.SourceProperty, new Binding("IconSource"));
        // Collapses the icon when IconSource is null, so its 10-pixel right margin does not push
        // the title inward.
        icon.Bind(Visual.IsVisibleProperty, new Binding("IconSource") { Converter = ObjectConverters.IsNotNull });
        header.Children.Add(icon);

        var title = new TextBlock
        {
            FontSize = 14,
            FontWeight = FontWeight.SemiBold,
            Foreground = Brush("SolretecTextBrush"),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(title, 1);
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        header.Children.Add(title);

        var difficulty = new TextBlock
        {
            FontSize = 12,
            Foreground = Brush("SolretecLabelBrush"),
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 12, 0)
        };
        Grid.SetColumn(difficulty, 2);
        difficulty.Bind(TextBlock.TextProperty, new Binding("DifficultyVerdict"));
        header.Children.Add(difficulty);

        var process = new TextBlock
        {
            FontSize = 12,
            Foreground = Brush("SolretecLabelBrush"),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(process, 3);
        // StringFormat puts a prefix before the bound value, so a ProcessVerdict of "X" is shown
        // as "Drains X".
        process.Bind(TextBlock.TextProperty, new Binding("ProcessVerdict") { StringFormat = "Drains {0}" });
        header.Children.Add(process);

        var description = new TextBlock
        {
            FontSize = 12,
            FontStyle = FontStyle.Italic,
            Foreground = Brush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap
        };
        description.Bind(TextBlock.TextProperty, new Binding("Description"));
        stack.Children.Add(description);

        var bonuses = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel?>(() => new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 14
            }),
            ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusItem())
        };
        bonuses.Bind(ItemsControl.ItemsSourceProperty, new Binding("StatBonuses"));
        stack.Children.Add(bonuses);

        // The border's 8-pixel bottom margin spaces cards stacked one after another.
        return border;
    }
}
