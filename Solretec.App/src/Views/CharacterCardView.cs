/*
 * Builds an enemy card for the Combat page entirely in code, binding every value by path to the
 * card's DataContext. The tree is created when the view is first attached to the logical tree,
 * where FindResource can reach the theme's brushes, and is then kept as Content. Several pairs of
 * controls are switched by opposite flags: portrait or glyph, stats or requirement, Fight or the
 * locked button. Exactly one of each pair shows as long as the view model keeps those flags
 * complementary. The drop list flows in a WrapPanel and builds one pill per entry.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// An enemy card of the Combat page, its DataContext a <see cref="CombatEnemyCardViewModel"/>. Built in code:
/// the body is BuildEnemyCard, moved here from CombatView.ConstructorRepeat.cs (which stays out of the build), with its drops
/// panel and entry.
/// </summary>
public sealed class CharacterCardView : UserControl
{
    /// <summary>
    /// Runs on every attachment, but the ??= leaves an already built tree in place, so detaching
    /// and re-attaching the card keeps its controls rather than rebuilding them.
    /// </summary>
    protected override void OnAttachedToLogicalTree(LogicalTreeAttachmentEventArgs e)
    {
        base.OnAttachedToLogicalTree(e);
        // Built once attached, so that the theme brushes are found.
        Content ??= BuildEnemyCard();
    }

    /// <summary>
    /// Returns null when the key is not found or the resource is not a brush, and the setters below
    /// then receive null for that property.
    /// </summary>
    private IBrush? FindBrush(string key) => this.FindResource(key) as IBrush;

    /// <summary>
    /// Static, so the caller looks up the brush. The visibleWhen path is bound to IsVisible, so the
    /// badge appears only while that view-model flag is true, e.g. "IsBoss" for the crown badge.
    /// </summary>
    private static Border CreateBadge(string text, IBrush? background, string visibleWhen)
    {
        var badge = new Border();
        badge.Bind(Visual.IsVisibleProperty, new Binding(visibleWhen));
        badge.Background = background;
        badge.CornerRadius = new CornerRadius(3);
        badge.Padding = new Thickness(5, 1, 5, 1);
        badge.Child = new TextBlock { Text = text, FontSize = 10.5 };
        return badge;
    }

    private Control BuildEnemyCard()
    {
        // Children stack top to bottom with 10 units between them: portrait, details, drops, then
        // the two button rows.
        var root = new StackPanel { Margin = new Thickness(14), Spacing = 10 };

        // Portrait, with a glyph when the enemy has no icon.
        var portraitPanel = new Panel();

        // The image and the glyph below sit in the same Panel cell, one on top of the other, and
        // HasIcon and HasNoIcon decide which one is visible.
        var portrait = new Image();
        portrait.Bind(Image.SourceProperty, new Binding("Icon"));
        portrait.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        portrait.Stretch = Stretch.Uniform;
        portrait.Margin = new Thickness(10);
        RenderOptions.SetBitmapInterpolationMode(portrait, BitmapInterpolationMode.HighQuality);
        portraitPanel.Children.Add(portrait);

        var placeholder = new TextBlock { Text = "❔" };
        placeholder.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));
        placeholder.FontSize = 48;
        placeholder.Foreground = FindBrush("SolretecLabelBrush");
        placeholder.HorizontalAlignment = HorizontalAlignment.Center;
        placeholder.VerticalAlignment = VerticalAlignment.Center;
        portraitPanel.Children.Add(placeholder);

        // The fixed height of 140 gives every card's portrait area the same size whatever the
        // icon's shape, and Uniform stretch inside keeps the icon's aspect ratio.
        root.Children.Add(new Border
        {
            Height = 140,
            CornerRadius = new CornerRadius(6),
            Background = FindBrush("SolretecIconBgBrush"),
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            Child = portraitPanel,
        });

        var details = new StackPanel { Spacing = 1 };

        // Name and badges.
        var headerRow = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };

        // Column 0 is the star column of "*,Auto": the badges take their natural width, and the
        // name gets what is left, trimmed with an ellipsis when it is too long.
        var name = new TextBlock();
        Grid.SetColumn(name, 0);
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        name.FontSize = 13.5;
        name.FontWeight = FontWeight.SemiBold;
        name.Foreground = FindBrush("SolretecTextBrush");
        name.TextTrimming = TextTrimming.CharacterEllipsis;
        headerRow.Children.Add(name);

        var badges = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 3,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(6, 0, 0, 0),
        };
        Grid.SetColumn(badges, 1);

        // The crown and the two style badges have fixed tooltip text, while the Slayer and armour
        // badges bind their tooltips to RequirementText and ResistanceText.
        var bossBadge = CreateBadge("👑", FindBrush("SolretecIconBgBrush"), "IsBoss");
        ToolTip.SetTip(bossBadge, "Dungeon boss — exclusive drop");
        badges.Children.Add(bossBadge);

        var slayerBadge = CreateBadge("🗡 Slayer XP", FindBrush("SolretecIconBgBrush"), "IsSlayerTask");
        slayerBadge.Bind(ToolTip.TipProperty, new Binding("RequirementText"));
        badges.Children.Add(slayerBadge);

        // These three badges use fixed hex colours from Brush.Parse rather than theme resources,
        // so their colour does not depend on which brushes the theme defines.
        var armourBadge = CreateBadge("🛡", Brush.Parse("#4A6FA5"), "IsResistant");
        armourBadge.Bind(ToolTip.TipProperty, new Binding("ResistanceText"));
        badges.Children.Add(armourBadge);

        var advantageBadge = CreateBadge("⚔", Brush.Parse("#5E9B4C"), "HasStyleAdvantage");
        ToolTip.SetTip(advantageBadge, "Your style counters this enemy's — hit-chance advantage both ways");
        badges.Children.Add(advantageBadge);

        var disadvantageBadge = CreateBadge("⚠", Brush.Parse("#B3543F"), "HasStyleDisadvantage");
        ToolTip.SetTip(disadvantageBadge, "This enemy's style counters yours — hit-chance disadvantage both ways");
        badges.Children.Add(disadvantageBadge);

        // Badges appear left to right in the order they were added: boss, Slayer, armour,
        // advantage, disadvantage. Hidden ones take no space.
        headerRow.Children.Add(badges);
        details.Children.Add(headerRow);

        // Stats (or the unlock requirement) and attack style.
        var infoRow = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };

        // Stats and requirement share column 0. IsLocked shows the requirement and hides the
        // stats, and !IsLocked does the reverse.
        var stats = new TextBlock();
        Grid.SetColumn(stats, 0);
        stats.Bind(TextBlock.TextProperty, new Binding("StatsText"));
        stats.Bind(Visual.IsVisibleProperty, new Binding("!IsLocked"));
        stats.FontSize = 11;
        stats.Foreground = FindBrush("SolretecTextMutedBrush");
        infoRow.Children.Add(stats);

        var requirement = new TextBlock();
        Grid.SetColumn(requirement, 0);
        requirement.Bind(TextBlock.TextProperty, new Binding("RequirementText"));
        requirement.Bind(Visual.IsVisibleProperty, new Binding("IsLocked"));
        requirement.FontSize = 11;
        requirement.Foreground = FindBrush("SolretecTextMutedBrush");
        infoRow.Children.Add(requirement);

        var style = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 3 };
        Grid.SetColumn(style, 1);
        // The tooltip path goes through AttackStyle to its Description and sits on the panel, so
        // it covers both the icon and the name.
        style.Bind(ToolTip.TipProperty, new Binding("AttackStyle.Description"));

        var styleIcon = new TextBlock();
        styleIcon.Bind(TextBlock.TextProperty, new Binding("AttackStyleIcon"));
        styleIcon.FontSize = 11;
        style.Children.Add(styleIcon);

        var styleName = new TextBlock();
        styleName.Bind(TextBlock.TextProperty, new Binding("AttackStyleName"));
        styleName.FontSize = 11;
        styleName.Foreground = FindBrush("SolretecTextMutedBrush");
        style.Children.Add(styleName);

        infoRow.Children.Add(style);
        details.Children.Add(infoRow);
        root.Children.Add(details);

        // Drop table.
        var dropsBorder = new Border();
        // The border draws only a top line of 1 as a separator above the drops. HasDrops shows the
        // border, while ShowDrops separately hides the list inside, so the line alone can show
        // when HasDrops is true and ShowDrops is false.
        dropsBorder.Bind(Visual.IsVisibleProperty, new Binding("HasDrops"));
        dropsBorder.BorderBrush = FindBrush("SolretecBorderBrush");
        dropsBorder.BorderThickness = new Thickness(0, 1, 0, 0);
        dropsBorder.Padding = new Thickness(0, 8, 0, 0);

        var drops = new ItemsControl();
        drops.Bind(ItemsControl.ItemsSourceProperty, new Binding("Drops"));
        drops.Bind(Visual.IsVisibleProperty, new Binding("ShowDrops"));
        // The item template ignores its entry argument. BuildDropEntry binds by path, and each
        // pill's DataContext is the DropEntryViewModel it is generated for.
        drops.ItemsPanel = new FuncTemplate<Panel?>(() => BuildDropsPanel());
        drops.ItemTemplate = new FuncDataTemplate<DropEntryViewModel>((entry, _) => BuildDropEntry());
        dropsBorder.Child = drops;
        root.Children.Add(dropsBorder);

        // Fight, or the reason the enemy is locked.
        var fightButton = new Button { Content = "Fight" };
        // Fight and the locked button are successive rows shown by !IsLocked and IsLocked. An
        // invisible StackPanel child takes no space, so only one of the two rows appears.
        fightButton.Bind(Button.CommandProperty, new Binding("FightCommand"));
        fightButton.Bind(Visual.IsVisibleProperty, new Binding("!IsLocked"));
        fightButton.HorizontalAlignment = HorizontalAlignment.Stretch;
        fightButton.HorizontalContentAlignment = HorizontalAlignment.Center;
        root.Children.Add(fightButton);

        var lockedButton = new Button();
        lockedButton.Bind(ContentControl.ContentProperty, new Binding("RequirementText"));
        lockedButton.Bind(Visual.IsVisibleProperty, new Binding("IsLocked"));
        // The locked button is disabled so it cannot be clicked. Its background, border, opacity
        // and foreground are local values, which take precedence over style setters such as those
        // of a disabled state, and the "#00FFFFFF" background has zero alpha.
        lockedButton.IsEnabled = false;
        lockedButton.HorizontalAlignment = HorizontalAlignment.Stretch;
        lockedButton.HorizontalContentAlignment = HorizontalAlignment.Center;
        lockedButton.Background = Brush.Parse("#00FFFFFF");
        lockedButton.BorderBrush = FindBrush("SolretecBorderBrush");
        lockedButton.BorderThickness = new Thickness(1);
        lockedButton.Opacity = 1;
        lockedButton.Foreground = FindBrush("SolretecTextMutedBrush");
        root.Children.Add(lockedButton);

        return root;
    }

    /// <summary>
    /// Pills flow left to right and wrap onto a new row when the card's width runs out.
    /// </summary>
    private static Panel BuildDropsPanel() => new WrapPanel();

    /// <summary>One drop as a pill: the item's name and its chance.</summary>
    private Control BuildDropEntry()
    {
        // Name and chance sit side by side, with the chance in the label brush to set it apart.
        // The right and bottom margin of 6 spaces the pills within the WrapPanel, and the corner
        // radius of 20 rounds the ends of a pill this low.
        var name = new TextBlock { FontSize = 11, Foreground = FindBrush("SolretecTextMutedBrush") };
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        var chance = new TextBlock { FontSize = 11, Foreground = FindBrush("SolretecLabelBrush") };
        chance.Bind(TextBlock.TextProperty, new Binding("ChanceText"));
        return new Border
        {
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(20),
            Padding = new Thickness(8, 3),
            Margin = new Thickness(0, 0, 6, 6),
            Child = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 5, Children = { name, chance } },
        };
    }
}
