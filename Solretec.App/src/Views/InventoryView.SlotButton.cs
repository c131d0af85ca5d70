/*
 * Builds one inventory slot's visual in code: a button whose command, selected class, hit testing,
 * border, tooltip and overlay children all bind by name to properties of its data context. A panel
 * stacks the icon with corner marks and two bottom badges, each shown or hidden by its own bound
 * flag or text. When the pointer enters a button whose Tag holds an InventorySlot, DynamicIcon is
 * asked to fit that slot item's resolved definition, and leaving does nothing.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Solretec.App.Shared;

namespace Solretec.App.Views;

public partial class InventoryView : UserControl
{
    /// <summary>
    /// The bindings name no source, so they resolve against the button's DataContext, whether set
    /// directly or inherited from a parent. Hover handling also needs an InventorySlot in Tag,
    /// which this method does not set.
    /// </summary>
    private Button CreateSlotButton()
    {
        var button = new Button();
        button.Classes.Add("invslot");
        button.BindClass("selected", new Binding("IsSelected"), null);
        button.Bind(Button.CommandProperty, new Binding("SelectCommand"));
        // The leading "!" negates the bound value, so a disabled slot is still drawn but ignores
        // pointer input, including clicks that would run SelectCommand.
        button.Bind(Button.IsHitTestVisibleProperty, new Binding("!IsDisabled"));
        button.Bind(Button.BorderBrushProperty, new Binding("RarityBrush"));
        button.Bind(ToolTip.TipProperty, new Binding("Tooltip"));
        // Negating IsEmpty turns the tooltip off for empty slots, even if Tooltip holds a value.
        button.Bind(ToolTip.ServiceEnabledProperty, new Binding("!IsEmpty"));
        button.PointerEntered += OnSlotPointerEntered;
        button.PointerExited += OnSlotPointerExited;

        // A Panel places every child in the same area, drawing them in the order they are added,
        // so the icon is drawn first and the marks and badges sit above it.
        var panel = new Panel();
        button.Content = panel;

        var icon = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(8, 8, 8, 8),
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        icon.Bind(Image.IsVisibleProperty, new Binding("HasIcon"));
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        panel.Children.Add(icon);

        var lockMark = new TextBlock
        {
            Text = "🔒",
            FontSize = 10,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(3, 2, 0, 0),
        };
        lockMark.Bind(TextBlock.IsVisibleProperty, new Binding("IsLocked"));
        panel.Children.Add(lockMark);

        var favouriteMark = new TextBlock
        {
            Text = "✦",
            FontSize = 12,
            FontWeight = FontWeight.Bold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 1, 3, 0),
        };
        favouriteMark.Bind(TextBlock.IsVisibleProperty, new Binding("IsFavorite"));
        panel.Children.Add(favouriteMark);

        // This uses the same top-right alignment and margin as the favourite mark, so when
        // IsFavorite and IsBait are both true the bait glyph is drawn over it.
        var baitMark = new TextBlock
        {
            Text = "🎣",
            FontSize = 11,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 1, 3, 0),
        };
        baitMark.Bind(TextBlock.IsVisibleProperty, new Binding("IsBait"));
        panel.Children.Add(baitMark);

        var quantityBadge = new Border
        {
            Background = new ImmutableSolidColorBrush(0xDD0D0B12),
            CornerRadius = new CornerRadius(8, 8, 8, 8),
            Padding = new Thickness(5, 1, 5, 1),
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 4, 2),
        };
        // The badge is visible only when QuantityText is neither null nor empty, so the data
        // context hides it just by leaving the text blank.
        quantityBadge.Bind(Border.IsVisibleProperty, new Binding("QuantityText") { Converter = StringConverters.IsNotNullOrEmpty });
        var quantityText = new TextBlock
        {
            FontSize = 10.5,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
        };
        quantityText.Bind(TextBlock.TextProperty, new Binding("QuantityText"));
        quantityBadge.Child = quantityText;
        panel.Children.Add(quantityBadge);

        var levelBadge = new Border
        {
            Background = new ImmutableSolidColorBrush(0xDD0D0B12),
            CornerRadius = new CornerRadius(8, 8, 8, 8),
            Padding = new Thickness(4, 1, 4, 1),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(2, 0, 0, 2),
        };
        // Unlike the quantity badge, visibility follows a separate HasLevel flag rather than
        // LevelText, so the two must stay consistent for the badge to show meaningful text.
        levelBadge.Bind(Border.IsVisibleProperty, new Binding("HasLevel"));
        var levelText = new TextBlock
        {
            FontSize = 8.5,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
        };
        levelText.Bind(TextBlock.TextProperty, new Binding("LevelText"));
        levelBadge.Child = levelText;
        panel.Children.Add(levelBadge);

        return button;
    }

    private void OnSlotPointerEntered(object? sender, PointerEventArgs e)
    {
        // The property pattern matches only a Button whose Tag is an InventorySlot, so hovering
        // any other sender, or a slot button without that Tag, does nothing.
        if (sender is Button { Tag: InventorySlot slot })
            Solretec.App.Icons.DynamicIcon.RequestFit(slot.Item.ResolvedDefinition);
    }

    private void OnSlotPointerExited(object? sender, PointerEventArgs e) { }
}
