/*
 * Builds one row of the wiki page list as a borderless, full-width button whose content is a
 * four-column grid. Every child binds to the row's inherited data context (Icon, Title,
 * GeneratedAt, Slug). Only the command binding reaches outside the row, to the element named
 * WikiRoot. Brushes are read from resources once, at build time.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.Services;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// Read-only view listing wiki pages. Each row shows an optional icon,
/// the page title, a secondary label and a bold tag; clicking a row runs
/// the open command of the view's data context with the row's address.
/// </summary>
public partial class WikiView : UserControl
{
    /// <summary>
    /// Creates new controls on each call and sets no data context, so every row binding resolves
    /// against whatever the returned button inherits.
    /// </summary>
    private Control BuildPageRow()
    {
        var button = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0, 0, 0, 0),
            Padding = new Thickness(0, 6, 0, 6),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Cursor = new Cursor(StandardCursorType.Hand),
        };
        // This path resolves only when a name lookup from this button finds an element named
        // WikiRoot. The row's own data context does not carry the command.
        button.Bind(Button.CommandProperty,
            new Binding("DataContext.OpenPageCommand") { ElementName = "WikiRoot" });
        button.Bind(Button.CommandParameterProperty, new Binding("Url"));

        // The 28 px first column fits the 24 px icon, and its fixed width keeps titles aligned
        // whether or not an icon is shown. The two auto columns size to their text, margins
        // included, and the star column takes the rest: a 600 px row with labels of 136 and 60
        // leaves 376 for the title.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(28, GridUnitType.Pixel)),
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
            },
        };
        button.Content = grid;

        var icon = new Image
        {
            Width = 24,
            Height = 24,
            Stretch = Stretch.Uniform,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(icon, 0);
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        // Hides the image while Icon is null, but its column keeps its 28 px.
        icon.Bind(Visual.IsVisibleProperty,
            new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        grid.Children.Add(icon);

        var title = new TextBlock
        {
            FontSize = 14,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(10, 0, 0, 0),
        };
        Grid.SetColumn(title, 1);
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        grid.Children.Add(title);

        var generated = new TextBlock
        {
            FontSize = 13,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 16, 0),
        };
        Grid.SetColumn(generated, 2);
        generated.Bind(TextBlock.TextProperty, new Binding("GeneratedAt"));
        grid.Children.Add(generated);

        var slug = new TextBlock
        {
            FontSize = 13,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecTextBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(slug, 3);
        slug.Bind(TextBlock.TextProperty, new Binding("Slug"));
        grid.Children.Add(slug);

        // The button, not the grid, is the root, so the whole row is clickable.
        return button;
    }
}
