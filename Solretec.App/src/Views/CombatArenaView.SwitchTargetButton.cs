/*
 * Builds parts of the view's visual tree in code, each method returning a new, detached control
 * for the caller to place. None of them holds data directly: every shown value comes through
 * string-path bindings that resolve against whatever DataContext the control inherits once placed,
 * so the bound property names must exist on that object. Theme brushes are looked up by resource
 * key from the control's position in the tree, while the other colors are fixed brushes.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    private static Button BuildSwitchTargetButton()
    {
        var button = new Button();
        button.Bind(Button.CommandProperty, new Binding("SwitchTargetCommand"));
        // The leading "!" negates the bound value, so the button is disabled whenever IsBusy is
        // true.
        button.Bind(InputElement.IsEnabledProperty, new Binding("!IsBusy"));
        button.Classes.Add("switchtarget");

        // The star column takes all width the tag leaves, keeping the target text left and the tag
        // pinned right.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        button.Content = grid;

        var targetText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(targetText, 0);
        targetText.Bind(TextBlock.TextProperty, new Binding("SwitchTargetText"));
        grid.Children.Add(targetText);

        var slayerTag = new Border
        {
            CornerRadius = new CornerRadius(3),
            Padding = new Thickness(5, 1, 5, 1),
            Margin = new Thickness(8, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Child = new TextBlock { Text = "🗡 Slayer XP", FontSize = 9.5 }
        };
        Grid.SetColumn(slayerTag, 1);
        // When hidden, the tag takes no layout space, so the Auto column shrinks to zero and the
        // text gets the full width.
        slayerTag.Bind(Visual.IsVisibleProperty, new Binding("IsSlayerTarget"));
        // The resource observable re-resolves the key once the tag joins a tree and follows later
        // resource changes, which a one-time lookup here could not do because the tag is still
        // detached.
        slayerTag.Bind(Border.BackgroundProperty, slayerTag.GetResourceObservable("SolretecIconBgBrush"));
        slayerTag.Bind(ToolTip.TipProperty, new Binding("SlayerXpTooltip"));
        grid.Children.Add(slayerTag);

        return button;
    }

    private static StackPanel BuildTitleStack()
    {
        var panel = new StackPanel { Spacing = 1 };

        // The title stays on one line and is cut with an ellipsis, while the subtitle below wraps
        // instead.
        var title = new TextBlock
        {
            FontSize = 10.5,
            FontWeight = FontWeight.SemiBold,
            Foreground = new ImmutableSolidColorBrush(0xFF639922),
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        panel.Children.Add(title);

        var subtitle = new TextBlock
        {
            FontSize = 10,
            TextWrapping = TextWrapping.Wrap
        };
        subtitle.Bind(TextBlock.TextProperty, new Binding("Subtitle"));
        subtitle.Bind(TextBlock.ForegroundProperty, subtitle.GetResourceObservable("SolretecTextMutedBrush"));
        panel.Children.Add(subtitle);

        return panel;
    }

    private static StackPanel BuildHorizontalItemsPanel()
    {
        return new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 4
        };
    }

    private static Border BuildBadge()
    {
        // A radius of 10 on a height of 20 rounds both ends fully, and MinWidth 28 keeps short
        // text from making the badge narrower than a pill.
        var badge = new Border
        {
            Background = new ImmutableSolidColorBrush(0xFFB3543F),
            CornerRadius = new CornerRadius(10),
            MinWidth = 28,
            Height = 20,
            Padding = new Thickness(6, 0, 6, 0)
        };
        // Opacity only dims the badge, while HasBadge false removes it from layout entirely.
        badge.Bind(Visual.OpacityProperty, new Binding("BadgeOpacity"));
        badge.Bind(Visual.IsVisibleProperty, new Binding("HasBadge"));

        var badgeText = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.Bold,
            Foreground = new ImmutableSolidColorBrush(0xFFFFFFFF),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            TextAlignment = TextAlignment.Center
        };
        badgeText.Bind(TextBlock.TextProperty, new Binding("BadgeText"));
        badge.Child = badgeText;

        return badge;
    }
}
