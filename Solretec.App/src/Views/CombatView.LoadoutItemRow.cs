/*
 * Builds, in code, the row shown for each loadout item, with its parts bound to the row's data
 * context. The row is a four-column grid: a round icon badge, the item name, and two toggle
 * buttons. The badge holds an image and a fallback glyph in the same cell, and complementary flags
 * on the item pick which one shows. Both buttons come from one helper that applies a theme, style
 * classes, visibility, an "active" class and a command. The panel that holds the rows is a wrap
 * panel.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    private Control BuildLoadoutItemRow()
    {
        // The two Auto columns on the right keep the buttons at their natural width, and the star
        // column gives the name all remaining space, so long names trim with an ellipsis.
        var row = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto")
        };

        // When the resource is not a brush, the as cast leaves Background null.
        var iconBadge = new Border
        {
            Width = 20,
            Height = 20,
            CornerRadius = new CornerRadius(10),
            Background = this.FindResource("SolretecIconBgBrush") as IBrush
        };
        Grid.SetColumn(iconBadge, 0);

        // The image and the glyph overlap in one cell. If HasIcon and HasNoIcon were both true,
        // both would draw.
        var iconPanel = new Panel();

        var iconImage = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(3)
        };
        // These bindings name no source, so they resolve against the row's DataContext, the item.
        iconImage.Bind(Image.SourceProperty, new Binding("Icon"));
        iconImage.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        RenderOptions.SetBitmapInterpolationMode(iconImage, BitmapInterpolationMode.HighQuality);
        iconPanel.Children.Add(iconImage);

        var fallbackGlyph = new TextBlock
        {
            Text = "🧪",
            FontSize = 9,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        fallbackGlyph.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));
        iconPanel.Children.Add(fallbackGlyph);

        iconBadge.Child = iconPanel;
        row.Children.Add(iconBadge);

        var nameText = new TextBlock
        {
            FontSize = 10.5,
            Margin = new Thickness(6, 0, 6, 0),
            Foreground = this.FindResource("SolretecTextBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        nameText.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
        Grid.SetColumn(nameText, 1);
        row.Children.Add(nameText);

        // The arguments give the grid column, theme key, kind class, visibility path, active path,
        // command path and glyph.
        row.Children.Add(CreateLoadoutStarButton(
            2,
            "LoadoutAutoEatStarButtonTheme",
            "autoeat",
            "CanAutoEat",
            "IsAutoEat",
            "ToggleAutoEatCommand",
            "★"));

        row.Children.Add(CreateLoadoutStarButton(
            3,
            "LoadoutAutoPotionStarButtonTheme",
            "autopotion",
            "CanAutoPotion",
            "IsAutoPotion",
            "ToggleAutoPotionCommand",
            "⬥"));

        return row;
    }

    private Button CreateLoadoutStarButton(
        int column,
        string themeKey,
        string kindClass,
        string visiblePath,
        string activePath,
        string commandPath,
        string glyph)
    {
        var button = new Button
        {
            Theme = this.FindResource(themeKey) as ControlTheme,
            Margin = new Thickness(4, 0, 0, 0),
            Content = new TextBlock
            {
                Text = glyph,
                FontSize = 11,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            }
        };
        Grid.SetColumn(button, column);

        button.Bind(Visual.IsVisibleProperty, new Binding(visiblePath));
        button.Classes.Add("loadout-star");
        button.Classes.Add(kindClass);
        // BindClass adds "active" while the bound value is true and removes it otherwise, so the
        // theme can style the switched-on state.
        button.BindClass("active", new Binding(activePath), null);
        button.Bind(Button.CommandProperty, new Binding(commandPath));

        return button;
    }

    private static Panel BuildLoadoutItemsPanel()
    {
        // Rows flow onto a new line when the width runs out.
        return new WrapPanel();
    }
}
