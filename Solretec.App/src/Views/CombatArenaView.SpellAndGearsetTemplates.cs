/*
 * Builds, in code, the Avalonia controls used as item templates in the combat arena: a spell row,
 * a gearset button and the two panels that lay such items out. Each builder returns a new control
 * whose properties and style classes are bound by name to the item's data context. Bound booleans
 * toggle style classes on the buttons so that styles can select on state.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

/// <summary>
/// The Combat arena.
/// </summary>
public partial class CombatArenaView : UserControl
{
    private static class Templates
    {
        // Spell row: a button holding glyph + name; state classes drive styling.
        public static Control BuildSpellRow()
        {
            // The zero-alpha brush still counts as a background, so the whole border is
            // hit-testable and its tooltip can appear even over gaps around the button.
            var border = new Border
            {
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            };
            // The tooltip shows whatever the item's BindingContext property holds.
            border.Bind(ToolTip.TipProperty, new Binding("BindingContext"));

            var button = new Button();
            border.Child = button;
            button.Bind(Button.CommandProperty, new Binding("Command"));
            button.Bind(InputElement.IsEnabledProperty, new Binding("IsEnabled"));
            button.Classes.Add("spellrow");
            button.BindClass("active", new Binding("Active"), null);
            button.BindClass("locked", new Binding("Locked"), null);
            // The "!" prefix negates the bound value, so the class is set when Affordable is
            // false.
            button.BindClass("unaffordable", new Binding("!Affordable"), null);

            // The Auto column fits the glyph (20 wide plus a 6 margin, so 26 when shown), and the
            // star column gives the name all remaining width.
            var row = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(new GridLength(0d, GridUnitType.Auto)),
                    new ColumnDefinition(new GridLength(1d, GridUnitType.Star)),
                },
            };
            button.Content = row;

            var glyph = new Image();
            row.Children.Add(glyph);
            Grid.SetColumn(glyph, 0);
            glyph.Bind(Image.SourceProperty, new Binding("GlyphBitmap"));
            glyph.Width = 20d;
            glyph.Height = 20d;
            glyph.Margin = new Thickness(0d, 0d, 6d, 0d);
            // When GlyphBitmap is null the glyph is hidden, its Auto column shrinks to zero and
            // the name starts at the left edge.
            glyph.Bind(Visual.IsVisibleProperty, new Binding("GlyphBitmap") { Converter = ObjectConverters.IsNotNull });
            RenderOptions.SetBitmapInterpolationMode(glyph, BitmapInterpolationMode.HighQuality);

            var name = new TextBlock();
            row.Children.Add(name);
            Grid.SetColumn(name, 1);
            name.Bind(TextBlock.TextProperty, new Binding("Name"));
            name.VerticalAlignment = VerticalAlignment.Center;

            return border;
        }

        public static Control BuildGearsetPanel()
        {
            var panel = new StackPanel();
            // These values use Template priority rather than local values, so a local value set
            // later on the panel takes precedence.
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
            panel.SetValue(StackPanel.SpacingProperty, 6d, BindingPriority.Template);
            return panel;
        }

        public static Control BuildGearsetButton()
        {
            var button = new Button();
            // The item's Value becomes the button's content directly.
            button.Bind(ContentControl.ContentProperty, new Binding("Value"));
            button.Bind(Button.CommandProperty, new Binding("Command"));
            button.Classes.Add("gearset");
            button.BindClass("active", new Binding("Active"), null);
            return button;
        }

        public static Control BuildSpellGridPanel()
        {
            var grid = new UniformGrid();
            // Only the column count is fixed, so rows follow the item count: for example, 7 spells
            // fill 3 rows, the last holding one.
            grid.SetValue(UniformGrid.ColumnsProperty, 3, BindingPriority.Template);
            return grid;
        }
    }
}
