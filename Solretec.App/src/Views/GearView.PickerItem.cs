/*
 * Builds one gear picker row in code, with every part bound to the inherited data context rather
 * than a fixed item. The lock state drives three things: the locked style class, whether the
 * tooltip is enabled, and the italic note under the title. Brushes are looked up from this view's
 * resources once, when the row is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class GearView : UserControl
{
    /// <summary>Builds one picker row: icon box, title with lock note, and a trailing hint.</summary>
    private Control BuildPickerItem()
    {
        var button = new Button();
        button.Classes.Add("pickeritem");
        // The "!" prefix negates IsUnlocked, so the locked class is present exactly while the item
        // is not unlocked.
        button.BindClass("locked", new Binding("!IsUnlocked"), null);
        button.Bind(Button.CommandProperty, new Binding("Command"));
        button.Bind(ToolTip.TipProperty, new Binding("LockReason"));
        // The tooltip only appears while the item is locked, so an unlocked row shows no tooltip
        // even when LockReason has text.
        button.Bind(ToolTip.ServiceEnabledProperty, new Binding("!IsUnlocked"));

        // The icon and hint columns take their natural width, and the text column takes whatever
        // width remains.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto") };
        button.Content = grid;

        var iconBox = new Border
        {
            Width = 28,
            Height = 28,
            CornerRadius = new CornerRadius(4),
            BorderThickness = new Thickness(1.5),
            Margin = new Thickness(0, 0, 10, 0),
        };
        Grid.SetColumn(iconBox, 0);
        iconBox.Bind(Border.BorderBrushProperty, new Binding("AccentBrush"));
        // The "as" cast gives null if the resource is missing or is not a brush, and the box then
        // has no background.
        iconBox.Background = this.FindResource("SolretecIconBgBrush") as IBrush;
        grid.Children.Add(iconBox);

        // A Panel places both children in the same area, so the image and the placeholder overlap
        // and their visibility bindings decide which one shows.
        var iconPanel = new Panel();
        iconBox.Child = iconPanel;

        var image = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(3),
        };
        image.Bind(Image.SourceProperty, new Binding("Icon"));
        image.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        // The image draws in about 19 pixels (28 minus 2 × 1.5 border minus 2 × 3 margin), so
        // downscaled bitmaps benefit from smoother sampling.
        RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);
        iconPanel.Children.Add(image);

        var placeholder = new TextBlock
        {
            Text = "?",
            FontSize = 12,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        placeholder.Bind(Visual.IsVisibleProperty, new Binding("ShowPlaceholderIcon"));
        placeholder.Foreground = this.FindResource("SolretecLabelBrush") as IBrush;
        iconPanel.Children.Add(placeholder);

        var textStack = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(textStack, 1);
        grid.Children.Add(textStack);

        var title = new TextBlock();
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        textStack.Children.Add(title);

        var lockNote = new TextBlock
        {
            FontSize = 10,
            FontStyle = FontStyle.Italic,
            Foreground = new ImmutableSolidColorBrush(Color.FromUInt32(0xFFB3543F)),
        };
        lockNote.Bind(TextBlock.TextProperty, new Binding("LockReason"));
        lockNote.Bind(Visual.IsVisibleProperty, new Binding("!IsUnlocked"));
        textStack.Children.Add(lockNote);

        var hint = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(hint, 2);
        hint.Bind(TextBlock.TextProperty, new Binding("Shortcut"));
        hint.Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush;
        grid.Children.Add(hint);

        return button;
    }
}
