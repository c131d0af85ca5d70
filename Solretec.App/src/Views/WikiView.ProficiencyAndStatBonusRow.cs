/*
 * Builds the wiki's proficiency section in code: a title, a milestone block and a unique-roll
 * block, each bound by property name to the data context the panel inherits. The milestone and
 * unique-roll blocks show or hide as a whole from boolean properties, so a section without data
 * takes no space. Each list is an ItemsControl whose FuncDataTemplate builds a fresh row for every
 * item. Text colours come from named resources through UseBrush, except the bonus value, which
 * uses one fixed gold brush.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    // Gold used for the value column of a stat bonus row.
    private static readonly IBrush BonusValueBrush = new ImmutableSolidColorBrush(0xFFD8A657);

    // Proficiency section: title, milestone bonuses, and the unique roll
    // that unlocks at level 25 together with its possible bonuses.
    private static Control BuildProficiencyPanel()
    {
        var panel = new StackPanel
        {
            Margin = new Thickness(0, 0, 0, 20),
            Spacing = 10,
        };

        var title = new TextBlock();
        // String bindings resolve against the inherited DataContext at runtime, so a property name
        // that doesn't match leaves the text empty instead of throwing.
        title.Bind(TextBlock.TextProperty, new Binding("ProficiencyTitle"));
        title.FontSize = 12;
        title.FontWeight = FontWeight.SemiBold;
        UseBrush(title, "SolretecAccentBrush");
        panel.Children.Add(title);

        var milestones = new StackPanel();
        // Binding visibility on the container hides the header together with the list, so an empty
        // section leaves no orphan header.
        milestones.Bind(Visual.IsVisibleProperty, new Binding("HasProficiencyMilestones"));
        milestones.Spacing = 4;
        panel.Children.Add(milestones);

        var milestonesHeader = new TextBlock
        {
            Text = "PROFICIENCY MILESTONES",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
        };
        UseBrush(milestonesHeader, "SolretecLabelBrush");
        milestones.Children.Add(milestonesHeader);

        var milestoneList = new ItemsControl();
        milestoneList.Bind(ItemsControl.ItemsSourceProperty, new Binding("ProficiencyMilestones"));
        // The lambda ignores the item because the ItemsControl sets each generated row's
        // DataContext to its item, so the row's Label and Value bindings read that item.
        milestoneList.ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow());
        milestones.Children.Add(milestoneList);

        var uniqueRoll = new StackPanel();
        // One flag hides the header, rolled list, note and possible-bonus list together.
        uniqueRoll.Bind(Visual.IsVisibleProperty, new Binding("HasUniqueRoll"));
        uniqueRoll.Spacing = 4;
        panel.Children.Add(uniqueRoll);

        var uniqueRollHeader = new TextBlock
        {
            Text = "UNIQUE ROLL (unlocked at Lv 25)",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
        };
        UseBrush(uniqueRollHeader, "SolretecLabelBrush");
        uniqueRoll.Children.Add(uniqueRollHeader);

        var uniqueRollList = new ItemsControl();
        uniqueRollList.Bind(ItemsControl.ItemsSourceProperty, new Binding("UniqueRollBonuses"));
        uniqueRollList.ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildUniqueRollRow());
        uniqueRoll.Children.Add(uniqueRollList);

        // Wrapping lets a long note break across lines inside the panel width instead of running
        // past it.
        var uniqueRollNote = new TextBlock();
        uniqueRollNote.Bind(TextBlock.TextProperty, new Binding("UniqueRollNote"));
        uniqueRollNote.FontSize = 11;
        uniqueRollNote.FontStyle = FontStyle.Italic;
        UseBrush(uniqueRollNote, "SolretecTextMutedBrush");
        uniqueRollNote.TextWrapping = TextWrapping.Wrap;
        uniqueRollNote.Margin = new Thickness(0, 2, 0, 0);
        uniqueRoll.Children.Add(uniqueRollNote);

        var possibleHeader = new TextBlock
        {
            Text = "Possible bonuses:",
            FontSize = 11,
        };
        UseBrush(possibleHeader, "SolretecLabelBrush");
        possibleHeader.Margin = new Thickness(0, 6, 0, 0);
        uniqueRoll.Children.Add(possibleHeader);

        var possibleList = new ItemsControl();
        possibleList.Bind(ItemsControl.ItemsSourceProperty, new Binding("UniqueRollPossibleBonuses"));
        possibleList.ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildPossibleBonusRow());
        uniqueRoll.Children.Add(possibleList);

        return panel;
    }

    // One stat bonus: label on the left, gold value beside it.
    private static Control BuildStatBonusRow()
    {
        // A horizontal stack puts the value directly after its label, so values do not line up in
        // a column when labels differ in length.
        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
        };

        var label = new TextBlock();
        label.Bind(TextBlock.TextProperty, new Binding("Label"));
        label.FontSize = 13;
        UseBrush(label, "SolretecLabelBrush");
        row.Children.Add(label);

        var value = new TextBlock();
        value.Bind(TextBlock.TextProperty, new Binding("Value"));
        value.FontSize = 13;
        value.FontWeight = FontWeight.SemiBold;
        // A fixed shared brush, not a resource binding, so this colour stays the same whatever the
        // resources hold.
        value.Foreground = BonusValueBrush;
        row.Children.Add(value);

        return row;
    }

    /// <summary>
    /// Binding to the resource observable instead of assigning the brush once means the foreground
    /// updates whenever the named resource changes, such as on a theme switch.
    /// </summary>
    private static void UseBrush(TextBlock textBlock, string key) =>
        textBlock.Bind(TextBlock.ForegroundProperty, textBlock.GetResourceObservable(key));
}
