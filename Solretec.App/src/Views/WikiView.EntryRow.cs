/*
 * Builds a framed row in code whose label, value and badge texts bind to the Label, Value and
 * Badge properties of the row's data context. Colors come from theme resources found through this
 * view, so the constructor must load the view's XAML before any row is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    /// Builds one entry row: a framed panel with a label, its value and an
    /// accent badge on the right.
    /// </summary>
    private Control BuildEntryRow()
    {
        var label = new TextBlock
        {
            FontSize = 13,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecTextBrush") as IBrush,
            Width = 90,
        };
        // The Label path resolves against the DataContext the row inherits from its container. The
        // fixed 90-unit width makes the Auto column 0 the same size in every row, so values line
        // up.
        label.Bind(TextBlock.TextProperty, new Binding("Label"));
        Grid.SetColumn(label, 0);

        var value = new TextBlock
        {
            FontSize = 13,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
        };
        value.Bind(TextBlock.TextProperty, new Binding("Value"));
        Grid.SetColumn(value, 1);

        var badgeText = new TextBlock
        {
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
            Foreground = Brushes.White,
        };
        // White text is drawn on the accent brush. If the resource lookup yields null, the badge
        // has no background.
        badgeText.Bind(TextBlock.TextProperty, new Binding("Badge"));

        var badge = new Border
        {
            Background = this.FindResource("SolretecAccentBrush") as IBrush,
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(8, 2, 8, 2),
            VerticalAlignment = VerticalAlignment.Center,
            Child = badgeText,
        };
        Grid.SetColumn(badge, 2);

        // With columns Auto, Star and Auto, the value column takes all the leftover width, which
        // pushes the badge to the right edge.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(GridLength.Auto),
            },
        };
        grid.Children.Add(label);
        grid.Children.Add(value);
        grid.Children.Add(badge);

        // The 8-unit bottom margin spaces rows apart when they are stacked.
        return new Border
        {
            Background = this.FindResource("SolretecPanelBrush") as IBrush,
            BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 10, 16, 10),
            Margin = new Thickness(0, 0, 0, 8),
            Child = grid,
        };
    }
}
