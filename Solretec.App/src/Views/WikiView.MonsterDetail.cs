/*
 * Builds, in code, the wiki's detail panel for one selected monster: a back button, an optional
 * image, a name header with badges, a subtitle, stat rows, an immunities banner and two drop
 * lists. BuildMonsterDetail stacks these top to bottom in one StackPanel and leans on the helpers
 * below for badges, section headers, label/value rows and drop sections. Apart from the back
 * button, every binding is a string path resolved against the inherited DataContext, so a renamed
 * view-model property is not caught by the compiler and its control simply shows nothing. Colors
 * come partly from theme resources through FindBrush and partly from fixed ARGB values.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    // MONSTER DETAIL (only when a monster is selected)
    private Control BuildMonsterDetail()
    {
        // Spacing is zero, so the vertical gaps come only from each child's bottom margin.
        var root = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60)
        };

        // Monster list (back button)
        var backButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            Margin = new Thickness(0, 0, 0, 20)
        };
        // Bound through the enclosing WikiView rather than the inherited DataContext, so the
        // back command comes from that view's view model even when this panel's DataContext is the
        // selected monster's detail data.
        backButton.Bind(Button.CommandProperty, new Binding("DataContext.BackCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
        // The label text is resolved through the WikiView ancestor, the same way as the command,
        // so it reads that view's view model rather than the monster data.
        var backLabel = new TextBlock
        {
            FontSize = 13,
            Foreground = FindBrush("SolretecLabelBrush")
        };
        backLabel.Bind(TextBlock.TextProperty, new Binding("DataContext.BackLabel") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
        backButton.Content = backLabel;
        root.Children.Add(backButton);

        // Monster image (shown here in detail view only)
        var image = new Image
        {
            Stretch = Stretch.Uniform,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        // The thumbnail is scaled with Uniform stretch to fit the 260 by 260 frame, which keeps
        // its aspect ratio.
        image.Bind(Image.SourceProperty, new Binding("DetailThumbnail"));
        // High-quality interpolation smooths the resampling that happens when the bitmap is drawn
        // at a size other than its own.
        RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);
        // ClipToBounds makes the 14-pixel corner radius cut the image's corners as well as the
        // frame's.
        var imageFrame = new Border
        {
            Width = 260,
            Height = 260,
            CornerRadius = new CornerRadius(14),
            ClipToBounds = true,
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 0, 0, 24),
            Child = image
        };
        // When DetailThumbnail is null the whole frame is hidden, so no empty 260-pixel block or
        // its 24-pixel margin is left behind.
        imageFrame.Bind(Visual.IsVisibleProperty, new Binding("DetailThumbnail") { Converter = ObjectConverters.IsNotNull });
        root.Children.Add(imageFrame);

        // NAME + BOSS / SLAYER XP / COMBAT LEVEL BADGES
        var header = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Margin = new Thickness(0, 0, 0, 6)
        };
        // In the "*,Auto" header grid the name takes all leftover width, and the badges in the
        // Auto column keep their natural size at the right.
        var name = new TextBlock
        {
            FontSize = 30,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecAccentBrush"),
            VerticalAlignment = VerticalAlignment.Center
        };
        name.Bind(TextBlock.TextProperty, new Binding("DetailName"));
        Grid.SetColumn(name, 0);
        header.Children.Add(name);

        // Badges side by side
        var badges = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8
        };
        Grid.SetColumn(badges, 1);

        // Boss badge (only visible for bosses)
        var bossBadge = CreateBadge(new TextBlock
        {
            Text = "👑 Dungeon Boss",
            FontSize = 16,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecLabelBrush")
        });
        // Visibility is bound straight to DetailIsBoss, so the view model must supply a bool for
        // this to work without a converter.
        bossBadge.Bind(Visual.IsVisibleProperty, new Binding("DetailIsBoss"));
        ToolTip.SetTip(bossBadge, "Dungeon boss — exclusive drop");
        badges.Children.Add(bossBadge);

        // Slayer XP (only visible for slayer monsters)
        var slayerBadge = CreateBadge(new TextBlock
        {
            Text = "🗡 Slayer XP",
            FontSize = 16,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecLabelBrush")
        });
        // Slayer visibility and the tooltip come from two separate properties; hovering the badge
        // shows the DetailSlayerXp value.
        slayerBadge.Bind(Visual.IsVisibleProperty, new Binding("DetailIsSlayerMonster"));
        slayerBadge.Bind(ToolTip.TipProperty, new Binding("DetailSlayerXp"));
        badges.Children.Add(slayerBadge);

        // Combat level
        var combatLevelText = new TextBlock
        {
            FontSize = 16,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecLabelBrush")
        };
        // Only this Run is bound, so the "CL " prefix stays fixed text while the number updates in
        // place when CombatLevel changes.
        var combatLevel = new Run();
        combatLevel.Bind(Run.TextProperty, new Binding("CombatLevel"));
        combatLevelText.Inlines!.Add(new Run("CL "));
        combatLevelText.Inlines.Add(" ");
        combatLevelText.Inlines.Add(combatLevel);
        badges.Children.Add(CreateBadge(combatLevelText));

        // Badges are added after the name, but the column index set earlier, not the order of
        // addition, decides where each one sits.
        header.Children.Add(badges);
        root.Children.Add(header);

        // SUBTITLE
        var subtitle = new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 24)
        };
        // The subtitle wraps, so a long text grows the panel downward instead of widening it.
        subtitle.Bind(TextBlock.TextProperty, new Binding("DetailSubtitle"));
        root.Children.Add(subtitle);

        // DIVIDER
        root.Children.Add(new Border
        {
            Height = 1,
            Background = FindBrush("SolretecBorderBrush"),
            Margin = new Thickness(0, 0, 0, 20)
        });

        // STATS
        root.Children.Add(CreateSectionHeader("STATS"));
        var stats = new StackPanel
        {
            Spacing = 6,
            Margin = new Thickness(0, 0, 0, 20)
        };
        // Rows that need no extra styling discard the value TextBlock through out _.
        stats.Children.Add(CreateStatRow("Hit Points", "DetailHitpoints", out _));
        stats.Children.Add(CreateStatRow("Attack Style", "DetailAttackStyle", out _));
        // The out parameter hands back the value cell, so this row can be set apart after creation
        // with semi-bold text and a fixed green.
        stats.Children.Add(CreateStatRow("Countered By", "DetailCounteredBy", out var counteredBy));
        counteredBy.FontWeight = FontWeight.SemiBold;
        counteredBy.Foreground = new ImmutableSolidColorBrush(0xFF5E9B4C);
        stats.Children.Add(CreateStatRow("Strong Against", "DetailStronglyAgainst", out var strongAgainst));
        strongAgainst.FontWeight = FontWeight.SemiBold;
        strongAgainst.Foreground = new ImmutableSolidColorBrush(0xFFB3543F);
        stats.Children.Add(CreateStatRow("Attack Speed", "DetailAttackSpeed", out _));
        stats.Children.Add(CreateStatRow("Poisons", "DetailPoisons", out _));
        // Burns and bleeds rows are built like the others but are hidden unless DetailHasBurns or
        // DetailHasBleeds is true.
        var burnsRow = CreateStatRow("Burns", "DetailBurns", out _);
        burnsRow.Bind(Visual.IsVisibleProperty, new Binding("DetailHasBurns"));
        stats.Children.Add(burnsRow);
        var bleedsRow = CreateStatRow("Bleeds", "DetailBleeds", out _);
        bleedsRow.Bind(Visual.IsVisibleProperty, new Binding("DetailHasBleeds"));
        stats.Children.Add(bleedsRow);
        stats.Children.Add(CreateStatRow("Slayer Level", "DetailSlayerLevel", out _));
        root.Children.Add(stats);

        // IMMUNITIES BANNER
        var immunitiesPanel = new StackPanel { Spacing = 4 };
        // The heading uses a fixed light blue instead of a theme brush so it stands out against
        // the banner's dark blue fill.
        immunitiesPanel.Children.Add(new TextBlock
        {
            Text = "🛡 IMMUNITIES",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Foreground = new ImmutableSolidColorBrush(0xFF8FB0DC)
        });
        var immunities = new TextBlock
        {
            FontSize = 14,
            FontWeight = FontWeight.SemiBold,
            Foreground = FindBrush("SolretecTextBrush")
        };
        immunities.Bind(TextBlock.TextProperty, new Binding("DetailImmunities"));
        immunitiesPanel.Children.Add(immunities);
        immunitiesPanel.Children.Add(new TextBlock
        {
            Text = "Attacking with one of these styles deals zero damage — pick a different one.",
            FontSize = 12,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap
        });
        // The whole banner, including the explanatory sentence, is shown only when
        // DetailHasImmunities is true.
        var immunitiesBanner = new Border
        {
            Background = new ImmutableSolidColorBrush(0xFF1A2C42),
            BorderBrush = new ImmutableSolidColorBrush(0xFF4A6FA5),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(14, 10),
            Margin = new Thickness(0, 0, 0, 20),
            Child = immunitiesPanel
        };
        immunitiesBanner.Bind(Visual.IsVisibleProperty, new Binding("DetailHasImmunities"));
        root.Children.Add(immunitiesBanner);

        // ALWAYS DROPS
        root.Children.Add(CreateDropSection("ALWAYS DROPS", "HasAlwaysDrop", "AlwaysDrop",
            new FuncDataTemplate<DropEntryViewModel>((_, _) => BuildAlwaysDropEntry())));

        // NORMAL DROPS
        root.Children.Add(CreateDropSection("LOOT TABLE", "HasNormalDrop", "NormalDrop",
            new FuncDataTemplate<DropEntryViewModel>((_, _) => BuildNormalDropEntry())));

        // The root panel is built fresh on each call and is not stored anywhere in this code.
        return root;
    }

    /// <summary>
    /// FindResource looks the key up from this view outward through the visual tree and application
    /// resources; a missing key or a non-brush resource yields null, and the property then gets
    /// null.
    /// </summary>
    private IBrush? FindBrush(string key) => this.FindResource(key) as IBrush;

    /// <summary>
    /// Returns the Border rather than its content so callers can bind visibility or a tooltip on
    /// the whole pill, as the boss and slayer badges do.
    /// </summary>
    private Border CreateBadge(Control content)
    {
        return new Border
        {
            Background = FindBrush("SolretecBorderBrush"),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(12, 4),
            VerticalAlignment = VerticalAlignment.Center,
            Child = content
        };
    }

    /// <summary>
    /// Gives every section title the same small, letter-spaced label style and the same 10-pixel
    /// gap below it.
    /// </summary>
    private TextBlock CreateSectionHeader(string text)
    {
        return new TextBlock
        {
            Text = text,
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Foreground = FindBrush("SolretecLabelBrush"),
            Margin = new Thickness(0, 0, 0, 10)
        };
    }

    /// <summary>
    /// The fixed 160-pixel first column lines up every value in the same column no matter how long
    /// each label is.
    /// </summary>
    private Grid CreateStatRow(string label, string valuePath, out TextBlock value)
    {
        var row = new Grid { ColumnDefinitions = new ColumnDefinitions("160,*") };
        row.Children.Add(new TextBlock
        {
            Text = label,
            FontSize = 14,
            Foreground = FindBrush("SolretecLabelBrush")
        });
        value = new TextBlock
        {
            FontSize = 14,
            Foreground = FindBrush("SolretecTextBrush")
        };
        // Each row binds its value to its own path, for example "DetailHitpoints" for the Hit
        // Points row, against the inherited DataContext.
        value.Bind(TextBlock.TextProperty, new Binding(valuePath));
        Grid.SetColumn(value, 1);
        row.Children.Add(value);
        return row;
    }

    /// <summary>
    /// For example, "ALWAYS DROPS" with "HasAlwaysDrop" and "AlwaysDrop" yields a section that
    /// disappears entirely when that flag is false, so no orphaned header is left.
    /// </summary>
    private StackPanel CreateDropSection(string title, string visiblePath, string itemsPath, IDataTemplate itemTemplate)
    {
        var section = new StackPanel { Margin = new Thickness(0, 0, 0, 20) };
        section.Bind(Visual.IsVisibleProperty, new Binding(visiblePath));
        section.Children.Add(CreateSectionHeader(title));
        // The ItemsControl has no selection or scrolling of its own; each entry becomes the
        // DataContext of one control built by the supplied template.
        var items = new ItemsControl { ItemTemplate = itemTemplate };
        items.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
        section.Children.Add(items);
        return section;
    }
}
