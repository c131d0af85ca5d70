/*
 * Builds the wiki's stat-bonus card in code rather than XAML: a themed bordered panel with a
 * header line and a list of stat/bonus rows. All text comes from bindings on property names, so
 * the card and each row show whatever data context they inherit: the section's context supplies
 * Header and Bonuses, and each item supplies Stat and Bonus. Colours come from resource lookups,
 * so the card follows the active theme.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.App.ViewModels;
using Solretec.Core.SRD;
using Solretec.App.Views.Dialogs;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        InitializeComponent();
    }

    private static Control BuildStatBonusSection()
    {
        var border = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12, 16, 12),
            Margin = new Thickness(0, 0, 0, 10)
        };
        // The resource observable resolves the key through the control's tree and pushes a new
        // brush whenever that resource changes, so theme switches repaint the card without
        // rebuilding it.
        border.Bind(Border.BackgroundProperty, border.GetResourceObservable("SolretecPanelBrush"));
        border.Bind(Border.BorderBrushProperty, border.GetResourceObservable("SolretecBorderBrush"));

        var panel = new StackPanel { Spacing = 8 };
        border.Child = panel;

        var header = new TextBlock
        {
            FontSize = 13,
            FontWeight = FontWeight.SemiBold
        };
        header.Bind(TextBlock.TextProperty, new Binding("Header"));
        header.Bind(TextBlock.ForegroundProperty, header.GetResourceObservable("SolretecTextBrush"));
        panel.Children.Add(header);

        var bonuses = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())
        };
        bonuses.Bind(ItemsControl.ItemsSourceProperty, new Binding("Bonuses"));
        panel.Children.Add(bonuses);

        return border;
    }

    private static Control BuildStatBonusRow()
    {
        // With "*,Auto", the value column sizes to its text and the label takes all remaining
        // width, so values stay right-aligned.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Margin = new Thickness(0, 0, 0, 4)
        };

        var label = new TextBlock
        {
            FontSize = 12,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(label, 0);
        label.Bind(TextBlock.TextProperty, new Binding("Stat"));
        label.Bind(TextBlock.ForegroundProperty, label.GetResourceObservable("SolretecLabelBrush"));
        grid.Children.Add(label);

        var value = new TextBlock
        {
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
            Margin = new Thickness(12, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(value, 1);
        value.Bind(TextBlock.TextProperty, new Binding("Bonus"));
        value.Bind(TextBlock.ForegroundProperty, value.GetResourceObservable("SolretecAccentBrush"));
        grid.Children.Add(value);

        return grid;
    }
}
