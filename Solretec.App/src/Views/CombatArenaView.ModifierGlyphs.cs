/*
 * Builds the modifier tiles and modifier groups of the combat arena in code instead of markup.
 * Every child control reads its values through string bindings against its data context, so the
 * property names must match the view model supplied at runtime. A binding with a misspelt name is
 * not caught when the code compiles.
 */
using Solretec.App.ViewModels;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    /// <summary>
    /// Returns a 48x48 framed tile. Its frame colour, tooltip, icon, fallback text and corner
    /// badges all come from the item it is bound to.
    /// </summary>
    private Control BuildModifierGlyph()
    {
        var border = new Border
        {
            Width = 48, Height = 48, Margin = new Thickness(3), CornerRadius = new CornerRadius(6),
            Background = this.FindResource("SolretecIconBgBrush") as IBrush,
            [!Border.BorderBrushProperty] = new Binding("FrameBrush"),
            BorderThickness = new Thickness(2),
            [!ToolTip.TipProperty] = new Binding("Tooltip")
        };
        // A Panel stacks its children on top of each other, and children added later are drawn on
        // top.
        var grid = new Panel();
        grid.Children.Add(new Image
        {
            [!Image.SourceProperty] = new Binding("Source"),
            [!IsVisibleProperty] = new Binding("IsReady"),
            Stretch = Stretch.Uniform, Margin = new Thickness(7),
            [RenderOptions.BitmapInterpolationModeProperty] = BitmapInterpolationMode.HighQuality
        });
        // Fallback text over the icon, shown at 55% opacity when HasCustomGlyphText is true.
        grid.Children.Add(new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("CustomGlyphText"),
            [!IsVisibleProperty] = new Binding("HasCustomGlyphText"),
            FontSize = 16, Opacity = 0.55, HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        });
        // Alpha 221 of 255 makes the badge background about 87% opaque.
        var badge = new Border
        {
            [!IsVisibleProperty] = new Binding("HasCharges"),
            Background = new SolidColorBrush(Color.FromArgb(221, 13, 11, 18)),
            CornerRadius = new CornerRadius(7), Padding = new Thickness(4, 0, 4, 0),
            HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 2, 1), Child = new TextBlock
            {
                [!TextBlock.TextProperty] = new Binding("ChargeText"), FontSize = 9.5,
                FontWeight = FontWeight.SemiBold, Foreground = this.FindResource("SolretecAccentBrush") as IBrush
            }
        };
        grid.Children.Add(badge);
        // The turn badge has the same alignment and margin as the charge badge. If HasCharges and
        // IsOtherTurn are both true, this later child covers the charge badge.
        grid.Children.Add(new Border
        {
            [!IsVisibleProperty] = new Binding("IsOtherTurn"),
            Background = new SolidColorBrush(Color.FromArgb(221, 13, 11, 18)),
            CornerRadius = new CornerRadius(7), Padding = new Thickness(4, 0, 4, 0),
            HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 2, 1), Child = new TextBlock
            {
                [!TextBlock.TextProperty] = new Binding("TurnText"), FontSize = 9.5,
                FontWeight = FontWeight.SemiBold, Foreground = this.FindResource("SolretecAccentBrush") as IBrush
            }
        });
        border.Child = grid;
        return border;
    }

    private static Panel BuildModifierGlyphPanel()
    {
        var panel = new StackPanel();
        // Setting spacing at Template priority lets a local value set on the panel afterwards take
        // precedence over this 10.
        panel.SetValue(StackPanel.SpacingProperty, 10d, BindingPriority.Template);
        return panel;
    }

    private Control BuildModifierGroup()
    {
        var group = new StackPanel { Spacing = 2 };
        group.Children.Add(new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("Title"), FontSize = 10.5,
            FontWeight = FontWeight.SemiBold, Foreground = this.FindResource("SolretecAccentBrush") as IBrush
        });
        // Each item is expected to be a CombatModifierLineViewModel. The template ignores the
        // item, and BuildModifierLine's bindings resolve against it as their data context.
        group.Children.Add(new ItemsControl
        {
            [!ItemsControl.ItemsSourceProperty] = new Binding("Lines"),
            ItemTemplate = new FuncDataTemplate<CombatModifierLineViewModel>((_, _) => BuildModifierLine())
        });
        return group;
    }
}
