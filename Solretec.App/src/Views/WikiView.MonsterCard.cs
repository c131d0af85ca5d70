/*
 * Builds one monster card: a bordered panel whose grid holds the name and target on the left, with
 * combat-level and XP-per-kill badges on the right. Each text value is a binding by property name,
 * resolved against the card's inherited DataContext, so any item exposing Name, Target,
 * CombatLevel and XpPerKill can fill it. Colours come from dynamic resource lookups, so theme
 * brush changes reach cards already shown.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    /// <summary>
    /// Static and stateless; each call returns a fresh control tree, as an Avalonia control can
    /// have only one parent.
    /// </summary>
    private static Control BuildMonsterCard()
    {
        var card = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12, 16, 12),
            Margin = new Thickness(0, 0, 0, 10)
        };
        // Dynamic resources re-resolve whenever the named brush changes, unlike a one-time lookup.
        card[!Border.BackgroundProperty] = new DynamicResourceExtension("SolretecPanelBrush");
        card[!Border.BorderBrushProperty] = new DynamicResourceExtension("SolretecBorderBrush");

        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto")
        };
        card.Child = grid;

        var info = new StackPanel { Spacing = 4 };
        Grid.SetColumn(info, 0);
        grid.Children.Add(info);

        var title = new TextBlock
        {
            FontSize = 15,
            FontWeight = FontWeight.SemiBold
        };
        title[!TextBlock.TextProperty] = new Binding("Name");
        title[!TextBlock.ForegroundProperty] = new DynamicResourceExtension("SolretecTextBrush");
        info.Children.Add(title);

        var target = new TextBlock { FontSize = 12 };
        // With Target "Goblin" the text reads "Target: Goblin".
        target[!TextBlock.TextProperty] = new Binding("Target") { StringFormat = "Target: {0}" };
        target[!TextBlock.ForegroundProperty] = new DynamicResourceExtension("SolretecLabelBrush");
        info.Children.Add(target);

        var levelBadge = new Border
        {
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(8, 2, 8, 2),
            Margin = new Thickness(0, 0, 8, 0),
            VerticalAlignment = VerticalAlignment.Center
        };
        levelBadge[!Border.BackgroundProperty] = new DynamicResourceExtension("SolretecBorderBrush");
        Grid.SetColumn(levelBadge, 1);
        grid.Children.Add(levelBadge);

        var levelText = new TextBlock
        {
            FontSize = 12,
            FontWeight = FontWeight.SemiBold
        };
        levelText[!TextBlock.ForegroundProperty] = new DynamicResourceExtension("SolretecLabelBrush");
        // The label is fixed text while the value sits in its own bound Run, so only that run
        // updates when CombatLevel changes.
        levelText.Inlines!.Add(new Run { Text = "CL " });
        levelText.Inlines.Add(" ");
        var levelRun = new Run();
        levelRun[!Run.TextProperty] = new Binding("CombatLevel");
        levelText.Inlines.Add(levelRun);
        levelBadge.Child = levelText;

        var xpBadge = new Border
        {
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(8, 2, 8, 2),
            VerticalAlignment = VerticalAlignment.Center
        };
        xpBadge[!Border.BackgroundProperty] = new DynamicResourceExtension("SolretecAccentBrush");
        Grid.SetColumn(xpBadge, 2);
        grid.Children.Add(xpBadge);

        var xpText = new TextBlock
        {
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
            Foreground = Brushes.White
        };
        var xpRun = new Run();
        // The bound number comes first, followed by the fixed suffix runs.
        xpRun[!Run.TextProperty] = new Binding("XpPerKill");
        xpText.Inlines!.Add(xpRun);
        xpText.Inlines.Add(" ");
        xpText.Inlines.Add(new Run { Text = " XP/kill" });
        xpBadge.Child = xpText;

        return card;
    }
}
