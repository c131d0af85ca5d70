/*
 * Builds, in code, the visual for each inventory row as a four-column grid of text cells bound to
 * the item's Name, Unit, Quantity and Status. Text colours come from application resources, except
 * the status colour, which each item supplies itself.
 */
namespace Solretec.App.Views;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Media;

/// <summary>
/// Inventory screen.
/// </summary>
public partial class InventoryView : UserControl
{
    /// <summary>
    /// Template for one inventory row: name, unit, quantity and a coloured status.
    /// </summary>
    public static readonly FuncDataTemplate<object> RowTemplate = new((_, _) => BuildRow());

    public InventoryView() => InitializeComponent();

    /// <summary>
    /// Each call makes a new grid, so rows share no controls.
    /// </summary>
    private static Control BuildRow()
    {
        // The star column gives the name whatever width is left after the fixed 60, 60 and 46
        // units, which total 166.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,60,60,46"),
            Margin = new Thickness(0, 3, 0, 3),
        };

        var name = CreateCell(0, "Name");
        UseResourceBrush(name, "SolretecTextMutedBrush");
        grid.Children.Add(name);

        var unit = CreateCell(1, "Unit");
        UseResourceBrush(unit, "SolretecTextMutedBrush");
        unit.TextAlignment = TextAlignment.Right;
        grid.Children.Add(unit);

        var quantity = CreateCell(2, "Quantity");
        quantity.FontWeight = FontWeight.SemiBold;
        UseResourceBrush(quantity, "SolretecTextBrush");
        quantity.TextAlignment = TextAlignment.Right;
        grid.Children.Add(quantity);

        var status = CreateCell(3, "Status");
        status.FontWeight = FontWeight.Bold;
        // The status colour comes from the item's StatusBrush rather than from a resource, so each
        // row can show its own colour.
        status.Bind(TextBlock.ForegroundProperty, new Binding("StatusBrush"));
        status.TextAlignment = TextAlignment.Right;
        grid.Children.Add(status);

        return grid;
    }

    private static TextBlock CreateCell(int column, string path)
    {
        var cell = new TextBlock();
        Grid.SetColumn(cell, column);
        // The binding path is resolved against the row's data context.
        cell.Bind(TextBlock.TextProperty, new Binding(path));
        cell.FontSize = 11.5;
        return cell;
    }

    /// <summary>
    /// Binding to the resource observable lets the brush follow the resource as it resolves or
    /// changes, rather than being read once.
    /// </summary>
    private static void UseResourceBrush(TextBlock cell, string key) =>
        cell.Bind(TextBlock.ForegroundProperty, cell.GetResourceObservable(key));
}
