/*
 * Builds, in code, the visual row used for one food entry in a combat preset list. The row is a
 * bordered card with two parts: a header grid (icon or placeholder, name, and move up, move down
 * and remove buttons) and a slider row for the eat threshold. Every data binding is a path on
 * whatever DataContext the row inherits once it is placed. Colours and the button theme are bound
 * by resource key, so they follow resource changes rather than being fixed when the row is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels.Items;
using Solretec.Core.Stats;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    private bool _suppressSync;

    public CombatView()
    {
    }

    /// <summary>
    /// Static, and returns a new, independent control tree on each call, so rows share no state
    /// with each other or with the view instance.
    /// </summary>
    private static Control BuildFoodEntryRow()
    {
        var row = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(8, 6, 8, 6)
        };
        BindResource(row, Border.BackgroundProperty, "SolretecIconBgBrush");
        BindResource(row, Border.BorderBrushProperty, "SolretecBorderBrush");

        var content = new StackPanel { Spacing = 5 };
        row.Child = content;

        // Column 0 holds the icon and column 1 the name; star sizing gives the name all leftover
        // width so it trims with an ellipsis. Columns 2 to 4 hold the three buttons.
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto,Auto") };
        content.Children.Add(header);

        var iconHolder = new Border
        {
            Width = 24,
            Height = 24,
            CornerRadius = new CornerRadius(12)
        };
        Grid.SetColumn(iconHolder, 0);
        BindResource(iconHolder, Border.BackgroundProperty, "SolretecPanelBrush");
        header.Children.Add(iconHolder);

        // The icon and placeholder overlap in one Panel cell; the opposite HasIcon and HasNoIcon
        // bindings keep only one of them visible.
        var iconPanel = new Panel();
        iconHolder.Child = iconPanel;

        var icon = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(3)
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        icon.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        iconPanel.Children.Add(icon);

        var placeholder = new TextBlock
        {
            Text = "❔",
            FontSize = 10,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        placeholder.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));
        BindResource(placeholder, TextBlock.ForegroundProperty, "SolretecLabelBrush");
        iconPanel.Children.Add(placeholder);

        var name = new TextBlock
        {
            FontSize = 11.5,
            Margin = new Thickness(8, 0, 8, 0),
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        Grid.SetColumn(name, 1);
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        BindResource(name, TextBlock.ForegroundProperty, "SolretecTextBrush");
        header.Children.Add(name);

        // The "!" prefix negates the bound value, so move up is disabled for the first entry and
        // move down for the last. Remove gets no enabled path and stays enabled.
        header.Children.Add(CreateGlyphButton("▲", 2, new Thickness(0), "MoveUpCommand", "!IsFirst", "Move up (eat sooner)"));
        header.Children.Add(CreateGlyphButton("▼", 3, new Thickness(3, 0, 0, 0), "MoveDownCommand", "!IsLast", "Move down (eat later)"));
        header.Children.Add(CreateGlyphButton("✕", 4, new Thickness(3, 0, 0, 0), "RemoveCommand", null, "Remove from this preset"));

        var thresholdRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8
        };
        content.Children.Add(thresholdRow);

        var thresholdLabel = new TextBlock
        {
            Text = "Eat below",
            FontSize = 10,
            VerticalAlignment = VerticalAlignment.Center
        };
        BindResource(thresholdLabel, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
        thresholdRow.Children.Add(thresholdLabel);

        // The slider runs from 5 to 95 and snaps to steps of 5, so a drag to 47 settles on 45. The
        // TwoWay binding writes that value back to EatBelowPercent.
        var thresholdSlider = new Slider
        {
            Width = 160,
            Minimum = 5,
            Maximum = 95,
            VerticalAlignment = VerticalAlignment.Center,
            TickFrequency = 5,
            IsSnapToTickEnabled = true
        };
        thresholdSlider.Bind(Slider.ValueProperty, new Binding("EatBelowPercent") { Mode = BindingMode.TwoWay });
        thresholdRow.Children.Add(thresholdSlider);

        // The fixed width of 32 keeps the slider row the same size whether the value shows one or
        // two digits.
        var thresholdValue = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.Bold,
            Width = 32,
            VerticalAlignment = VerticalAlignment.Center
        };
        // StringFormat renders 45 as "45%".
        thresholdValue.Bind(TextBlock.TextProperty, new Binding("EatBelowPercent") { StringFormat = "{0}%" });
        BindResource(thresholdValue, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        thresholdRow.Children.Add(thresholdValue);

        return row;
    }

    /// <summary>
    /// The column argument places the button in the header grid. A null enabledPath leaves
    /// IsEnabled unbound.
    /// </summary>
    private static Button CreateGlyphButton(string glyph, int column, Thickness margin, string commandPath, string? enabledPath, string tip)
    {
        var button = new Button
        {
            Content = glyph,
            FontSize = 11,
            Width = 24,
            Height = 24,
            Margin = margin
        };
        Grid.SetColumn(button, column);
        BindResource(button, StyledElement.ThemeProperty, "IconGlyphButtonTheme");
        button.Bind(Button.CommandProperty, new Binding(commandPath));
        if (enabledPath != null)
        {
            button.Bind(InputElement.IsEnabledProperty, new Binding(enabledPath));
        }
        ToolTip.SetTip(button, tip);
        return button;
    }

    /// <summary>
    /// Binds to the resource lookup as an observable rather than reading the resource once. The
    /// value therefore resolves when the control joins a tree that defines the key and updates if
    /// that resource changes later.
    /// </summary>
    private static void BindResource(Control target, AvaloniaProperty property, string key)
    {
        target.Bind(property, target.GetResourceObservable(key));
    }
}
