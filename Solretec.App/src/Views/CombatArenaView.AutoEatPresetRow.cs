/*
 * Builds, in code, the card shown for one food entry of an auto-eat preset, with every value bound
 * by path against whatever data context the card receives. BuildPresetEntry stacks a header row
 * (icon or placeholder, trimmed name, and three glyph buttons made by CreateGlyphButton) above a
 * row with an "eat below" slider and its percent readout. Brushes and the button theme are looked
 * up as resource observables, so they follow resource changes instead of being read once.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Solretec.App.ViewModels;
using Solretec.Core.Encounters;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    public CombatArenaView() => InitializeComponent();

    /// <summary>
    /// Returns an unparented control, so one call per entry is needed; a single instance cannot sit
    /// in two places in the visual tree.
    /// </summary>
    private static Control BuildPresetEntry()
    {
        var root = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(8, 6, 8, 6),
        };
        root.Bind(Border.BackgroundProperty, root.GetResourceObservable("SolretecIconBgBrush"));
        root.Bind(Border.BorderBrushProperty, root.GetResourceObservable("SolretecBorderBrush"));

        var content = new StackPanel { Spacing = 5 };

        // Columns hold, in order: icon, name (the star column takes the leftover width so the name
        // trims first), then up, down and remove buttons.
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto,Auto") };

        var iconFrame = new Border
        {
            Width = 24,
            Height = 24,
            CornerRadius = new CornerRadius(12),
        };
        Grid.SetColumn(iconFrame, 0);
        iconFrame.Bind(Border.BackgroundProperty, iconFrame.GetResourceObservable("SolretecPanelBrush"));

        // The image and the placeholder overlap in this panel; HasIcon and HasNoIcon decide which
        // one shows.
        var iconPanel = new Panel();

        var icon = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(3),
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        icon.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        iconPanel.Children.Add(icon);

        var placeholder = new TextBlock
        {
            Text = "❔",
            FontSize = 10,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        placeholder.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));
        placeholder.Bind(TextBlock.ForegroundProperty, placeholder.GetResourceObservable("SolretecLabelBrush"));
        iconPanel.Children.Add(placeholder);

        iconFrame.Child = iconPanel;
        header.Children.Add(iconFrame);

        var name = new TextBlock
        {
            FontSize = 11.5,
            Margin = new Thickness(8, 0, 8, 0),
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
        };
        Grid.SetColumn(name, 1);
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        name.Bind(TextBlock.ForegroundProperty, name.GetResourceObservable("SolretecTextBrush"));
        header.Children.Add(name);

        // "!IsFirst" and "!IsLast" negate the bound flags, so the top entry cannot move up and the
        // bottom one cannot move down.
        header.Children.Add(CreateGlyphButton(2, "▲", 0, "MoveUpCommand", "!IsFirst", "Move up (eat sooner)"));
        header.Children.Add(CreateGlyphButton(3, "▼", 3, "MoveDownCommand", "!IsLast", "Move down (eat later)"));
        header.Children.Add(CreateGlyphButton(4, "✕", 3, "RemoveCommand", null, "Remove from this preset"));

        content.Children.Add(header);

        var thresholdRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
        };

        var thresholdLabel = new TextBlock
        {
            Text = "Eat below",
            FontSize = 10,
            VerticalAlignment = VerticalAlignment.Center,
        };
        thresholdLabel.Bind(TextBlock.ForegroundProperty, thresholdLabel.GetResourceObservable("SolretecTextMutedBrush"));
        thresholdRow.Children.Add(thresholdLabel);

        // Snapping to ticks keeps the threshold in steps of 5 between 5 and 95, so a drag to about
        // 47 lands on 45 or 50.
        var thresholdSlider = new Slider
        {
            Width = 150,
            Minimum = 5,
            Maximum = 95,
            VerticalAlignment = VerticalAlignment.Center,
            TickFrequency = 5,
            IsSnapToTickEnabled = true,
        };
        // TwoWay writes slider moves back to EatBelowPercent, which the readout below also binds
        // to, so both stay in step.
        thresholdSlider.Bind(Slider.ValueProperty, new Binding("EatBelowPercent") { Mode = BindingMode.TwoWay });
        thresholdRow.Children.Add(thresholdSlider);

        var thresholdValue = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.Bold,
            Width = 32,
            VerticalAlignment = VerticalAlignment.Center,
        };
        thresholdValue.Bind(TextBlock.TextProperty, new Binding("EatBelowPercent") { StringFormat = "{0}%" });
        thresholdValue.Bind(TextBlock.ForegroundProperty, thresholdValue.GetResourceObservable("SolretecAccentBrush"));
        thresholdRow.Children.Add(thresholdValue);

        content.Children.Add(thresholdRow);

        root.Child = content;
        return root;
    }

    /// <summary>
    /// Builds one square glyph button placed in the given header column and wired to a command
    /// found by path on the data context.
    /// </summary>
    private static Button CreateGlyphButton(int column, string glyph, double leftMargin, string commandPath, string? enabledPath, string tip)
    {
        var button = new Button
        {
            Content = glyph,
            FontSize = 11,
            Width = 24,
            Height = 24,
        };
        // A margin of zero leaves the default margin untouched; the up button passes 0, the others
        // 3.
        if (leftMargin > 0)
            button.Margin = new Thickness(leftMargin, 0, 0, 0);
        Grid.SetColumn(button, column);
        button.Bind(StyledElement.ThemeProperty, button.GetResourceObservable("IconGlyphButtonTheme"));
        button.Bind(Button.CommandProperty, new Binding(commandPath));
        // With a null path, as for remove, IsEnabled gets no binding here.
        if (enabledPath != null)
            button.Bind(InputElement.IsEnabledProperty, new Binding(enabledPath));
        ToolTip.SetTip(button, tip);
        return button;
    }
}
