/*
 * Builds a pill-shaped loot chip in code: a button whose command, icon, name and quantity text are
 * all bound to the chip's data context. Theme colors come through BindResource, which ties a
 * property to a resource key instead of a fixed value. The layout is an icon circle, then the
 * name, then the quantity, all in one horizontal row.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    /// <summary>
    /// Each binding path (MoveToInventoryCommand, Icon, HasIcon, HasNoIcon, Name, QuantityText)
    /// must exist on the data context the chip receives, or that part gets no value.
    /// </summary>
    private static Control BuildLootChip()
    {
        var button = new Button();
        button.Bind(Button.CommandProperty, new Binding("MoveToInventoryCommand"));
        BindResource(button, TemplatedControl.BackgroundProperty, "SolretecCardBrush");
        BindResource(button, TemplatedControl.BorderBrushProperty, "SolretecBorderBrush");
        button.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
        // A radius of 20 rounds both ends into a pill for chips up to 40 units tall.
        button.CornerRadius = new CornerRadius(20.0, 20.0, 20.0, 20.0);
        button.Padding = new Thickness(5.0, 4.0, 10.0, 4.0);
        button.Cursor = new Cursor(StandardCursorType.Hand);
        ToolTip.SetTip(button, "Click to move to inventory");

        var stackPanel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6.0
        };
        button.Content = stackPanel;

        var iconBorder = new Border
        {
            Width = 20.0,
            Height = 20.0,
            CornerRadius = new CornerRadius(10.0, 10.0, 10.0, 10.0)
        };
        stackPanel.Children.Add(iconBorder);
        BindResource(iconBorder, Border.BackgroundProperty, "SolretecIconBgBrush");

        // A Panel puts its children in the same cell, so the image and the fallback glyph overlap;
        // HasIcon and HasNoIcon decide which one shows.
        var iconPanel = new Panel();
        iconBorder.Child = iconPanel;

        var image = new Image();
        iconPanel.Children.Add(image);
        image.Bind(Image.SourceProperty, new Binding("Icon"));
        image.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        image.Stretch = Stretch.Uniform;
        image.Margin = new Thickness(2.0, 2.0, 2.0, 2.0);
        // The bitmap is scaled into a 16×16 area (20 minus a 2-unit margin on each side), so
        // smoother interpolation is used.
        RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);

        var fallbackText = new TextBlock();
        iconPanel.Children.Add(fallbackText);
        fallbackText.Text = "❔";
        fallbackText.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));
        fallbackText.FontSize = 9.0;
        BindResource(fallbackText, TextBlock.ForegroundProperty, "SolretecLabelBrush");
        fallbackText.HorizontalAlignment = HorizontalAlignment.Center;
        fallbackText.VerticalAlignment = VerticalAlignment.Center;

        var nameText = new TextBlock();
        stackPanel.Children.Add(nameText);
        nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
        nameText.FontSize = 11.5;
        BindResource(nameText, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
        nameText.VerticalAlignment = VerticalAlignment.Center;

        var amountText = new TextBlock();
        stackPanel.Children.Add(amountText);
        amountText.Bind(TextBlock.TextProperty, new Binding("QuantityText"));
        amountText.FontSize = 11.5;
        amountText.FontWeight = FontWeight.Bold;
        BindResource(amountText, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        amountText.VerticalAlignment = VerticalAlignment.Center;

        return button;
    }

    private static void BindResource(Control control, AvaloniaProperty property, string key)
    {
        // The resource observable yields the key's current value and again on change, so the
        // property follows resource updates.
        control.Bind(property, control.GetResourceObservable(key));
    }
}
