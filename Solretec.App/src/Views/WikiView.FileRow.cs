/*
 * Builds in code a clickable row for one file entry: a transparent button holding a grid with an
 * icon, the name, and a group showing kind and size. Display values bind to the row's own data
 * context (Path, Icon, Name, Kind, Size). The click command comes from the DataContext of the
 * element named WikiRoot.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class WikiView : UserControl {
    private Button BuildFileRow() {
        Button fileRow = new Button {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0d, 0d, 0d, 0d),
            Padding = new Thickness(0d, 4d, 0d, 4d),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand)
        };

        // The name scope is passed explicitly, taken from this view, so the ElementName lookup of
        // WikiRoot can resolve against the view's scope.
        fileRow.Bind(Button.CommandProperty,
                     new Binding("DataContext.OpenFileCommand") {
                         ElementName = "WikiRoot",
                         NameScope = new WeakReference<INameScope?>(NameScope.GetNameScope(this))
                     });
        // The item's Path becomes the command parameter, so the shared command knows which file
        // was clicked.
        fileRow.Bind(Button.CommandParameterProperty, new Binding("Path"));

        // The 28-pixel first column fits the 22-pixel icon. The star column gives the name the
        // leftover space. The fixed 380 width gives every row the same column layout.
        Grid rowGrid = new Grid {
            ColumnDefinitions = new ColumnDefinitions("28,*,Auto"),
            Width = 380d
        };
        fileRow.Content = rowGrid;

        Image icon = new Image {
            Width = 22d,
            Height = 22d,
            Stretch = Stretch.Uniform,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(icon, 0);
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        // This hides the image when Icon is null. The 28-pixel column keeps its width, so names
        // stay aligned.
        icon.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        rowGrid.Children.Add(icon);

        TextBlock name = new TextBlock {
            FontSize = 14d,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(name, 1);
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        rowGrid.Children.Add(name);

        StackPanel details = new StackPanel {
            Orientation = Orientation.Horizontal,
            Spacing = 8d,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(details, 2);
        rowGrid.Children.Add(details);

        TextBlock kind = new TextBlock {
            FontSize = 13d,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush
        };
        kind.Bind(TextBlock.TextProperty, new Binding("Kind"));
        details.Children.Add(kind);

        TextBlock size = new TextBlock {
            FontSize = 13d,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush
        };
        size.Bind(TextBlock.TextProperty, new Binding("Size"));
        details.Children.Add(size);

        return fileRow;
    }
}
