/*
 * Builds the wiki's stat-bonus card in code: a bordered panel with a title above a list of
 * label/value rows. BuildStatBonusCard creates the card and passes row construction to
 * BuildStatBonusRow through an item template. Every text comes from a binding path, not a fixed
 * value, so nothing shows until a data context supplying Title, Bonuses, Label and Value reaches
 * these controls.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    private Control BuildStatBonusCard()
    {
        var title = new TextBlock
        {
            FontSize = 13.0,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecTextBrush") as IBrush
        };
        // Resolves against whatever data context the card inherits.
        title.Bind(TextBlock.TextProperty, new Binding("Title"));

        var bonuses = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())
        };
        bonuses.Bind(ItemsControl.ItemsSourceProperty, new Binding("Bonuses"));

        var panel = new StackPanel
        {
            Spacing = 8.0
        };
        panel.Children.Add(title);
        panel.Children.Add(bonuses);

        return new Border
        {
            Background = this.FindResource("SolretecPanelBrush") as IBrush,
            BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
            BorderThickness = new Thickness(1.0),
            CornerRadius = new CornerRadius(8.0),
            Padding = new Thickness(16.0, 12.0, 16.0, 12.0),
            Margin = new Thickness(0.0, 0.0, 0.0, 10.0),
            Child = panel
        };
    }

    private Control BuildStatBonusRow()
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(1.0, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.0, GridUnitType.Auto))
            },
            Margin = new Thickness(0.0, 0.0, 0.0, 4.0)
        };

        var label = new TextBlock
        {
            FontSize = 12.0,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(label, 0);
        label.Bind(TextBlock.TextProperty, new Binding("Label"));
        grid.Children.Add(label);

        var value = new TextBlock
        {
            FontSize = 12.0,
            FontWeight = FontWeight.SemiBold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
            Margin = new Thickness(12.0, 0.0, 0.0, 0.0),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(value, 1);
        value.Bind(TextBlock.TextProperty, new Binding("Value"));
        grid.Children.Add(value);

        return grid;
    }
}
