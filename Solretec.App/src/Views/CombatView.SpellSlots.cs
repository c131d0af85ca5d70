/*
 * Builds in code the template for one spell row and the panel that stacks rows; each row takes its
 * text, icon, tooltip, command and state classes from bindings to its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    // ------------------------------------------------------------------
    // Spell row template + the panel that stacks the rows.
    // ------------------------------------------------------------------
    private static Border BuildSlot()
    {
        var row = new Border
        {
            Background = Brushes.Transparent,
            [!ToolTip.TipProperty] = new Binding("Tooltip"),
        };

        var btn = new Button
        {
            [!Button.CommandProperty] = new Binding("CastCommand"),
            Classes = { "loadout-spellrow" },
        };
        row.Child = btn;

        // The active and locked classes follow their bound flags, so styles on loadout-spellrow
        // can restyle each state.
        btn.BindClass("active", new Binding("IsActive"), null);
        btn.BindClass("locked", new Binding("IsLocked"), null);
        // The leading "!" negates CanCast, so unaffordable is set only when CanCast is false.
        btn.BindClass("unaffordable", new Binding("!CanCast"), null);

        var grid = new Grid();
        grid.ColumnDefinitions = new ColumnDefinitions("Auto,*");
        btn.Content = grid;

        // A null Icon hides the image, so the Auto column collapses, margin included, and the name
        // starts at the left edge.
        var icon = new Image
        {
            Width = 20, Height = 20,
            Margin = new Thickness(0, 0, 6, 0),
            [Grid.ColumnProperty] = 0,
            [!Image.IsVisibleProperty] = new Binding("Icon")
            {
                Converter = Avalonia.Data.Converters.ObjectConverters.IsNotNull
            },
            [!Image.SourceProperty] = new Binding("Icon"),
        };
        // Smooths the bitmap when it is scaled to 20 by 20.
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        grid.Children.Add(icon);

        grid.Children.Add(new TextBlock
        {
            [Grid.ColumnProperty] = 1,
            [!TextBlock.TextProperty] = new Binding("DisplayName"),
            VerticalAlignment = VerticalAlignment.Center,
        });

        // Returns the Border, so the tooltip host is the row's root.
        return row;
    }

    private static StackPanel BuildSlotsPanel()
    {
        // Rows stack vertically, 3 units apart.
        return new StackPanel { Spacing = 3 };
    }
}
