using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// Inventory page with label/value rows and per-row sell actions.
/// </summary>
public partial class InventoryView : UserControl
{
    private Grid BuildDetailRow() => BuildDetailRow(12);

    private Grid BuildCompactDetailRow() => BuildDetailRow(11);

    /// <summary>
    /// Normal rows use size 12 and compact rows size 11.
    /// </summary>
    private Grid BuildDetailRow(double fontSize)
    {
        // The label column takes the leftover width and the value column sizes to its text,
        // keeping values at the right edge.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };

        var label = new TextBlock
        {
            FontSize = fontSize,
            Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush,
        };
        Grid.SetColumn(label, 0);
        label.Bind(TextBlock.TextProperty, new Binding("Label"));
        grid.Children.Add(label);

        var value = new TextBlock
        {
            FontSize = fontSize,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
        };
        Grid.SetColumn(value, 1);
        value.Bind(TextBlock.TextProperty, new Binding("Value"));
        grid.Children.Add(value);

        return grid;
    }

    private StackPanel BuildActionsPanel() => new StackPanel { Spacing = 6 };

    private Button BuildSellButton()
    {
        var button = new Button { HorizontalAlignment = HorizontalAlignment.Stretch };
        button.Classes.Add("sellbtn");
        button.Bind(ContentControl.ContentProperty, new Binding("SellLabel"));
        // Hides the button whenever the row's CanSell is false.
        button.Bind(Visual.IsVisibleProperty, new Binding("CanSell"));
        // The button's DataContext is the row, so the command is read from this view, whose
        // DataContext supplies the page's SellCommand.
        button.Bind(Button.CommandProperty, new Binding("DataContext.SellCommand") { Source = this });
        // The row's Amount is what SellCommand receives as its parameter.
        button.Bind(Button.CommandParameterProperty, new Binding("Amount"));
        return button;
    }
}
