/*
 * Builds, in code, the item templates and stacking panels for a five-column agent table and a
 * two-column label/value list. Each row template makes a new control tree per item, binds its text
 * cells by property name to that item, and fetches colours from application resources through
 * FindBrush on every build.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Solretec.App.Views;

/// <summary>
/// Gear view: the row layouts for the gear summary table and for the
/// label/value detail list, each shown in a stacked panel.
/// </summary>
public partial class GearView : UserControl
{
    /// <summary>
    /// Only the bottom border edge is drawn, which gives one divider line per row. The name column
    /// takes whatever width the four fixed 64-pixel columns leave.
    /// </summary>
    private static readonly IDataTemplate AgentRowTemplate = new FuncDataTemplate<object>((_, _) =>
        new Border
        {
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(0, 0, 0, 1),
            Padding = new Thickness(0, 9, 0, 9),
            Child = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,64,64,64,64"),
                Children =
                {
                    Cell(0, "Name", 12.5, FindBrush("SolretecTextBrush")),
                    Cell(1, "Harness", 12, FindBrush("SolretecTextMutedBrush"), HorizontalAlignment.Right),
                    Cell(2, "Model", 12, FindBrush("SolretecAccentBrush"), HorizontalAlignment.Right),
                    Cell(3, "Effort", 12, new ImmutableSolidColorBrush(0xFF639922), HorizontalAlignment.Right),
                    Cell(4, "Hardstops", 12.5, FindBrush("SolretecTextBrush"), HorizontalAlignment.Right, FontWeight.SemiBold),
                },
            },
        });

    /// <summary>
    /// Stacks rows vertically with 4 pixels between them.
    /// </summary>
    private static readonly ITemplate<Panel?> AgentRowsPanel =
        new FuncTemplate<Panel?>(() => new StackPanel { Spacing = 4 });

    /// <summary>
    /// The Auto value column sizes to its text, so the label column gets all the remaining width.
    /// </summary>
    private static readonly IDataTemplate DetailRowTemplate = new FuncDataTemplate<object>((_, _) =>
        new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Children =
            {
                Cell(0, "Label", 11.5, FindBrush("SolretecTextMutedBrush")),
                Cell(1, "Value", 11.5, FindBrush("SolretecAccentBrush"), weight: FontWeight.SemiBold),
            },
        });

    private static readonly ITemplate<Panel?> DetailRowsPanel =
        new FuncTemplate<Panel?>(() => new StackPanel { Spacing = 4 });

    /// <summary>
    /// Places the cell in a grid column and binds its text to the named property of the row's data.
    /// Alignment and weight are set only when given, so omitted ones keep the TextBlock defaults.
    /// </summary>
    private static TextBlock Cell(
        int column,
        string path,
        double fontSize,
        IBrush? foreground,
        HorizontalAlignment? alignment = null,
        FontWeight? weight = null)
    {
        var text = new TextBlock { FontSize = fontSize, Foreground = foreground };
        if (alignment is { } horizontal)
        {
            text.HorizontalAlignment = horizontal;
        }
        if (weight is { } fontWeight)
        {
            text.FontWeight = fontWeight;
        }
        Grid.SetColumn(text, column);
        text.Bind(TextBlock.TextProperty, new Binding(path));
        return text;
    }

    /// <summary>
    /// Returns null when there is no current application, the key is not found, or the resource is
    /// not a brush.
    /// </summary>
    private static IBrush? FindBrush(string key) =>
        Application.Current is { } app && app.TryFindResource(key, out var value)
            ? value as IBrush
            : null;
}
