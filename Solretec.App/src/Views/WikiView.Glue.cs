/*
 * Connects a code-built view to its layout and supplies the detail pages and item templates that
 * the layout asks for by builder name. InitializeComponent runs BuildLayout first and then fills
 * the control fields by looking their names up in the view's name scope, so those fields are only
 * usable after that call. The builder block forwards the layout's names to shared piece builders.
 * The template methods build a fresh control tree for each item, binding text to the item's own
 * properties and binding commands to the view's data context through RootBinding. Theme brushes
 * come from FindBrush in the instance builders and from BindResource in BuildTierRow and
 * BuildCompanionRow.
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
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// The glue the built pieces call: the named controls and <c>InitializeComponent</c> over <see cref="BuildLayout"/>, the
/// builder names BuildLayout uses mapped to the pieces that hold them, and the few templates no piece holds.
/// </summary>
public partial class WikiView : UserControl
{
    /// <summary>
    /// These fields are null! placeholders until InitializeComponent assigns them from the name
    /// scope, so touching them earlier dereferences null.
    /// </summary>
    private ListBox NavGroupsListBox = null!;
    private ListBox SubcatListBox = null!;
    private Grid ContentGrid = null!;
    private ScrollViewer GalleryScrollViewer = null!;
    private ScrollViewer AreaDetailScrollViewer = null!;
    private ScrollViewer EnemyDetailScrollViewer = null!;
    private ScrollViewer ItemDetailScrollViewer = null!;

    /// <summary>
    /// The order matters: BuildLayout must create and register the named controls before the scope
    /// lookups run. Each Find result is null-forgiven, so a name the layout never registered leaves
    /// its field null and fails only at the first use.
    /// </summary>
    private void InitializeComponent()
    {
        BuildLayout();
        var scope = NameScope.GetNameScope(this)!;
        NavGroupsListBox = scope.Find<ListBox>("NavGroupsListBox")!;
        SubcatListBox = scope.Find<ListBox>("SubcatListBox")!;
        ContentGrid = scope.Find<Grid>("ContentGrid")!;
        GalleryScrollViewer = scope.Find<ScrollViewer>("GalleryScrollViewer")!;
        AreaDetailScrollViewer = scope.Find<ScrollViewer>("AreaDetailScrollViewer")!;
        EnemyDetailScrollViewer = scope.Find<ScrollViewer>("EnemyDetailScrollViewer")!;
        ItemDetailScrollViewer = scope.Find<ScrollViewer>("ItemDetailScrollViewer")!;
    }

    /// <summary>
    /// Item templates get the item as their DataContext, so view-level members such as commands
    /// must be reached by walking up to the enclosing WikiView and reading its DataContext. For
    /// example, RootBinding("BackCommand") becomes the path "DataContext.BackCommand", resolved on
    /// the nearest WikiView ancestor. It only resolves once the control sits inside a WikiView.
    /// </summary>
    private static Binding RootBinding(string path) =>
        new("DataContext." + path) { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } };

    // ---- Builders called by BuildLayout, held by the pieces ----------------------------------------------------

    private static Panel BuildGroupedItemsPanel() => new WrapPanel();
    /// <summary>
    /// Each name the layout calls here forwards to a shared piece builder, so several pages share
    /// one layout. CombatMechanics, AutoEat and XpCurve all go to BuildPageContent, so changing
    /// that target changes all three pages.
    /// </summary>
    private Control BuildSlayerDetail() => BuildContent();
    private Control BuildEnemyDetail() => BuildMonsterDetail();
    private Control BuildCombatMechanicsDetail() => BuildPageContent();
    private Control BuildAutoEatDetail() => BuildPageContent();
    private Control BuildXpCurveDetail() => BuildPageContent();
    private static Control BuildCompanionsDetail() => BuildCompanionPage();
    private Control BuildHuntingDetail() => BuildArticlePanel();
    private static Control BuildMagicDetail() => BuildArticle();
    private Control BuildSpellDetail() => BuildEntryDetail();
    /// <summary>
    /// The returned object is cast to Control, so the cast throws if BuildItemDetailPage hands back
    /// anything that is not a Control.
    /// </summary>
    private static Control BuildItemDetail() => (Control)PageBuilders.BuildItemDetailPage(null!);

    /// <summary>
    /// These row and item forwarders are static and reuse the same card or row builders. The
    /// unique-roll, possible-bonus and stat-bonus rows all render through BuildStatBonusRow.
    /// </summary>
    private static Control BuildHuntingAreaRow() => BuildMonsterCard();
    private static Control BuildSpellItem() => EntryCardTemplate.Build();
    /// <summary>
    /// BuildItemsPanel may yield null, which is passed through unchanged; the nullable return type
    /// reflects that.
    /// </summary>
    private static Panel? BuildIngredientsPanel() => BuildItemsPanel();
    private static Control BuildIngredientItem() => BuildEntryLinkTemplate();
    private static Control BuildUniqueRollRow() => BuildStatBonusRow();
    private static Control BuildPossibleBonusRow() => BuildStatBonusRow();
    private static Control BuildStatBonusItem() => BuildStatBonusRow();

    // ---- Templates no piece holds --------------------------------------------------------------------------------

    private Control BuildNavGroupItem()
    {
        // SelectedGroup is bound one way, so the group is chosen through the command.
        var button = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(12, 8),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            [!Button.CommandProperty] = RootBinding("SelectGroupCommand"),
            [!Button.CommandParameterProperty] = new Binding(),
        };
        // The label binds Name on the group item itself, while the command comes from the view's
        // data context. The empty Binding above passes the whole group item as the command
        // parameter.
        button.Content = new TextBlock
        {
            FontSize = 14,
            FontWeight = FontWeight.SemiBold,
            Foreground = FindBrush("SolretecTextBrush"),
            [!TextBlock.TextProperty] = new Binding("Name"),
        };
        return button;
    }

    /// <summary>
    /// The subcategory row uses two columns: the name takes the star column and the count sits in
    /// the Auto column, sized to its text.
    /// </summary>
    private Control BuildSubcategoryItem()
    {
        var row = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Margin = new Thickness(8, 4) };
        row.Children.Add(new TextBlock
        {
            FontSize = 13,
            Foreground = FindBrush("SolretecTextBrush"),
            [!TextBlock.TextProperty] = new Binding("Name"),
        });
        var count = new TextBlock
        {
            FontSize = 12,
            Foreground = FindBrush("SolretecLabelBrush"),
            [!TextBlock.TextProperty] = new Binding("Count"),
        };
        // Without this line the count would stay in column 0 and overlap the name instead of
        // sitting flush right.
        Grid.SetColumn(count, 1);
        row.Children.Add(count);
        return row;
    }

    /// <summary>A gallery tile, laid out as XamlClosure_46.Build_4 in WikiView.axaml.g.cs.</summary>
    private Control BuildGalleryItem()
    {
        // The image is fixed at 72 by 72 with Uniform stretch, so any source is scaled to fit
        // inside that box without cropping.
        var image = new Image
        {
            [!Image.SourceProperty] = new Binding("ImageSource"),
            Width = 72,
            Height = 72,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Stretch = Stretch.Uniform
        };
        // High-quality interpolation is set because nearly every source bitmap is rescaled to the
        // 72 by 72 box.
        RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);

        // The 96 by 96 frame leaves a 12-unit ring around the centred image. Its border colour
        // comes from each item's AccentBrush, so tiles can differ in colour while sharing one
        // template.
        var frame = new Border
        {
            Width = 96,
            Height = 96,
            Background = FindBrush("SolretecPanelBrush"),
            [!Border.BorderBrushProperty] = new Binding("AccentBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(12),
            HorizontalAlignment = HorizontalAlignment.Center,
            Child = image
        };

        var title = new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding("DisplayTitle"),
            FontSize = 12,
            Foreground = FindBrush("SolretecTextBrush"),
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center
        };

        // The whole tile is a transparent button whose parameter is the tile's own item, so a
        // click runs OpenPageCommand with that item. The 120-wide stack gives the wrapping title
        // more room than the 96-wide frame.
        return new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(8),
            Cursor = new Cursor(StandardCursorType.Hand),
            VerticalAlignment = VerticalAlignment.Top,
            VerticalContentAlignment = VerticalAlignment.Top,
            [!Button.CommandProperty] = RootBinding("OpenPageCommand"),
            [!Button.CommandParameterProperty] = new Binding(),
            Content = new StackPanel
            {
                Width = 120,
                Spacing = 8,
                HorizontalAlignment = HorizontalAlignment.Center,
                Children = { frame, title }
            }
        };
    }

    /// <summary>
    /// The back button's label and command both come from the view's data context, not from the
    /// page item. The same button therefore works on every detail page that adds it.
    /// </summary>
    private Button BuildBackButton()
    {
        var button = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 20),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            [!Button.CommandProperty] = RootBinding("BackCommand"),
        };
        button.Content = new TextBlock
        {
            FontSize = 13,
            Foreground = FindBrush("SolretecLabelBrush"),
            [!TextBlock.TextProperty] = RootBinding("BackLabel"),
        };
        return button;
    }

    /// <summary>
    /// The caller supplies a binding path, so pages can title themselves from Name, Title or
    /// another property. The 6-unit bottom margin is a default that callers may overwrite, as the
    /// firemaking page does.
    /// </summary>
    private TextBlock BuildTitle(string path) => new()
    {
        FontSize = 28,
        FontWeight = FontWeight.Bold,
        Foreground = FindBrush("SolretecAccentBrush"),
        Margin = new Thickness(0, 0, 0, 6),
        [!TextBlock.TextProperty] = new Binding(path),
    };

    /// <summary>
    /// The divider is a 1-high border filled with the border brush, with 20 units of space below it
    /// to separate sections.
    /// </summary>
    private Border BuildDivider() => new()
    {
        Height = 1,
        Background = FindBrush("SolretecBorderBrush"),
        Margin = new Thickness(0, 0, 0, 20),
    };

    /// <summary>The thieving-target page, laid out as the first commit's WikiView.axaml.</summary>
    private Control BuildThievingTargetDetail()
    {
        // Sections are stacked in order: back button, title, level and kind line, description,
        // stats, then the loot table.
        var root = new StackPanel { Margin = new Thickness(40, 36, 40, 60) };
        root.Children.Add(BuildBackButton());
        root.Children.Add(BuildTitle("Name"));

        var level = new TextBlock { FontSize = 13, Foreground = FindBrush("SolretecLabelBrush") };
        // The level line is two runs, so only the number is bold and in the text colour.
        // RequiredLevel 5 reads "Required Level: 5", with "5" emphasised.
        var levelRun = new Run { FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecTextBrush") };
        levelRun.Bind(Run.TextProperty, new Binding("RequiredLevel"));
        // Inlines is null-forgiven here; the second Add reuses the same collection.
        level.Inlines!.Add(new Run("Required Level: "));
        level.Inlines.Add(levelRun);
        var kind = new TextBlock { FontSize = 13, Foreground = FindBrush("SolretecLabelBrush"), VerticalAlignment = VerticalAlignment.Center };
        kind.Bind(TextBlock.TextProperty, new Binding("KindLabel"));
        root.Children.Add(new StackPanel { Orientation = Orientation.Horizontal, Spacing = 20, Margin = new Thickness(0, 0, 0, 12), Children = { level, kind } });

        root.Children.Add(new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            LineHeight = 22,
            Margin = new Thickness(0, 0, 0, 20),
            [!TextBlock.TextProperty] = new Binding("Description"),
        });
        root.Children.Add(BuildDivider());

        root.Children.Add(CreateSectionHeader("STATS"));
        var stats = new StackPanel { Spacing = 6, Margin = new Thickness(0, 0, 0, 20) };
        // The catch-chance row is extended in place rather than replaced. The note goes into
        // column 1 of the row CreateStatRow returned, with a 60-unit left inset.
        var catchRow = CreateStatRow("Catch Chance", "CatchChancePercent", out _);
        var catchNote = new TextBlock { FontSize = 11.5, FontStyle = FontStyle.Italic, Foreground = FindBrush("SolretecLabelBrush"), Margin = new Thickness(60, 0, 0, 0) };
        catchNote.Bind(TextBlock.TextProperty, new Binding("CatchChanceDescription"));
        Grid.SetColumn(catchNote, 1);
        catchRow.Children.Add(catchNote);
        stats.Children.Add(catchRow);
        stats.Children.Add(CreateStatRow("Stun Duration", "StunInfo", out _));
        // CreateStatRow hands back its value text block through the out parameter, so only this
        // row's value can be restyled. It becomes semibold and takes a literal colour instead of a
        // looked-up brush.
        stats.Children.Add(CreateStatRow("Damage on Capture", "CaptureDamageInfo", out var damage));
        damage.FontWeight = FontWeight.SemiBold;
        damage.Foreground = new SolidColorBrush(0xFFB3543F);
        root.Children.Add(stats);

        root.Children.Add(BuildDivider());
        // Each drop in Drops renders with the normal drop row. The section uses "HasDrops" as its
        // second argument.
        root.Children.Add(CreateDropSection("LOOT TABLE", "HasDrops", "Drops",
            new FuncDataTemplate<DropEntryViewModel>((_, _) => BuildNormalDropEntry())));
        return root;
    }

    /// <summary>The combat-area page, laid out as XamlClosure_46.Build_7 in WikiView.CompiledAreaPage.cs.</summary>
    private Control BuildAreaDetail()
    {
        // The area page stacks, in order: back button, optional banner, title, level facts,
        // description, divider, then one clickable row per enemy.
        var root = new StackPanel { Margin = new Thickness(40, 36, 40, 60) };
        root.Children.Add(BuildBackButton());

        var banner = new Image { Height = 200, Stretch = Stretch.UniformToFill, Margin = new Thickness(0, 0, 0, 20) };
        banner.Bind(Image.SourceProperty, new Binding("Banner"));
        // The banner is shown only when Banner is non-null. A hidden control takes no layout
        // space, so areas without a banner lose the 200-high strip and its 20-unit margin instead
        // of leaving a blank gap.
        banner.Bind(Visual.IsVisibleProperty, new Binding("Banner") { Converter = ObjectConverters.IsNotNull });
        root.Children.Add(banner);

        root.Children.Add(BuildTitle("Name"));
        var facts = new StackPanel { Spacing = 6, Margin = new Thickness(0, 6, 0, 12) };
        facts.Children.Add(BuildAreaFact("Recommended Combat Level:", "RecommendedCombatLevel"));
        var slayer = BuildAreaFact("Slayer required:", "SlayerLevelRequired");
        // The slayer fact stays in the list but is hidden unless IsSlayerRequired is true, so it
        // takes no space for areas without a slayer requirement.
        slayer.Bind(Visual.IsVisibleProperty, new Binding("IsSlayerRequired"));
        facts.Children.Add(slayer);
        root.Children.Add(facts);

        root.Children.Add(new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 20),
            [!TextBlock.TextProperty] = new Binding("Description"),
        });
        root.Children.Add(BuildDivider());

        // The typed template applies to WikiEnemyViewModel items, and each row reads its values
        // from the enemy it is bound to.
        var enemies = new ItemsControl { ItemTemplate = new FuncDataTemplate<WikiEnemyViewModel>((_, _) => BuildAreaEnemyRow()) };
        enemies.Bind(ItemsControl.ItemsSourceProperty, new Binding("Enemies"));
        root.Children.Add(enemies);
        return root;
    }

    /// <summary>
    /// The label is fixed text and only the value is bound, for example "Recommended Combat Level:"
    /// followed by the area's RecommendedCombatLevel.
    /// </summary>
    private StackPanel BuildAreaFact(string label, string valuePath) => new()
    {
        Orientation = Orientation.Horizontal,
        Spacing = 8,
        Children =
        {
            new TextBlock { Text = label, FontSize = 14, Foreground = FindBrush("SolretecLabelBrush") },
            new TextBlock { FontSize = 14, Foreground = FindBrush("SolretecTextBrush"), [!TextBlock.TextProperty] = new Binding(valuePath) },
        },
    };

    /// <summary>
    /// Each enemy row is a full-width button that runs OpenEntryCommand with the enemy as its
    /// parameter, so clicking a row opens that enemy's entry.
    /// </summary>
    private Control BuildAreaEnemyRow()
    {
        var name = new TextBlock { FontSize = 15, FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecTextBrush"), VerticalAlignment = VerticalAlignment.Center };
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        var level = new TextBlock { FontSize = 12, FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecLabelBrush") };
        // StringFormat prefixes the level, so CombatLevel 12 shows as "CL 12" inside the badge.
        level.Bind(TextBlock.TextProperty, new Binding("CombatLevel") { StringFormat = "CL {0}" });
        var badge = CreateBadge(level);
        Grid.SetColumn(badge, 1);
        return new Button
        {
            Background = FindBrush("SolretecPanelBrush"),
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12),
            Margin = new Thickness(0, 0, 0, 10),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Cursor = new Cursor(StandardCursorType.Hand),
            [!Button.CommandProperty] = RootBinding("OpenEntryCommand"),
            [!Button.CommandParameterProperty] = new Binding(),
            Content = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Children = { name, badge } },
        };
    }

    /// <summary>The firemaking page: title, paragraphs and each log's level, XP and fire time.</summary>
    private Control BuildBurnSkillDetail()
    {
        // The firemaking page lists each item of Logs with the stat-bonus row template, below a
        // divider that follows the paragraphs.
        var root = new StackPanel { Margin = new Thickness(40, 36, 40, 60) };
        root.Children.Add(BuildBackButton());
        var title = BuildTitle("Title");
        // The title margin is overwritten to 16 units, replacing the 6-unit default BuildTitle
        // sets, to leave more room above the paragraphs.
        title.Margin = new Thickness(0, 0, 0, 16);
        root.Children.Add(title);
        var paragraphs = new ItemsControl { ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildParagraph()) };
        paragraphs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Paragraphs"));
        root.Children.Add(paragraphs);
        root.Children.Add(BuildDivider());
        var logs = new ItemsControl { ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow()) };
        logs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Logs"));
        root.Children.Add(logs);
        return root;
    }

    /// <summary>
    /// This section binds Title and a Blocks list. Each block renders as an info row from its Label
    /// and Value.
    /// </summary>
    private Control BuildKeyNumberSection()
    {
        var section = new StackPanel { Spacing = 8, Margin = new Thickness(0, 0, 0, 16) };
        var title = new TextBlock { FontSize = 14, FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecTextBrush") };
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        section.Children.Add(title);
        var blocks = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiMechanicsBlockViewModel>((_, _) => BuildInfoRow(new Binding("Label"), new Binding("Value")))
        };
        blocks.Bind(ItemsControl.ItemsSourceProperty, new Binding("Blocks"));
        section.Children.Add(blocks);
        return section;
    }

    /// <summary>
    /// The slayer row carries two badges. SlayerLevel 40 and CombatLevel 55 read "Slayer 40" and
    /// "CL 55".
    /// </summary>
    private Control BuildSlayerMonsterRow()
    {
        var name = new TextBlock { FontSize = 15, FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecTextBrush"), VerticalAlignment = VerticalAlignment.Center };
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        var slayer = new TextBlock { FontSize = 12, FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecLabelBrush") };
        slayer.Bind(TextBlock.TextProperty, new Binding("SlayerLevel") { StringFormat = "Slayer {0}" });
        var combat = new TextBlock { FontSize = 12, FontWeight = FontWeight.SemiBold, Foreground = FindBrush("SolretecLabelBrush") };
        combat.Bind(TextBlock.TextProperty, new Binding("CombatLevel") { StringFormat = "CL {0}" });
        // The badge stack is docked right and comes before the name, so the name, as the last
        // child, fills the remaining width to its left.
        return new Border
        {
            Background = FindBrush("SolretecPanelBrush"),
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12),
            Margin = new Thickness(0, 0, 0, 10),
            Child = new DockPanel
            {
                Children =
                {
                    new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, [DockPanel.DockProperty] = Dock.Right, Children = { CreateBadge(slayer), CreateBadge(combat) } },
                    name,
                }
            },
        };
    }

    /// <summary>
    /// The tier row reuses the shared info row and appends a bound Badge text, coloured through a
    /// resource binding, as one more child.
    /// </summary>
    private static Control BuildTierRow()
    {
        var row = BuildInfoRow(new Binding("Label"), new Binding("Value"));
        var badge = new TextBlock { FontSize = 12, FontWeight = FontWeight.SemiBold };
        badge.Bind(TextBlock.TextProperty, new Binding("Badge"));
        BindResource(badge, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        row.Children.Add(badge);
        row.Margin = new Thickness(0, 0, 0, 8);
        return row;
    }

    /// <summary>
    /// Every brush in the companion card is bound as a resource instead of being looked up, since
    /// this builder is static.
    /// </summary>
    private static Control BuildCompanionRow()
    {
        var name = new TextBlock { FontSize = 15, FontWeight = FontWeight.SemiBold };
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        BindResource(name, TextBlock.ForegroundProperty, "SolretecTextBrush");
        var skill = new TextBlock { FontSize = 12 };
        skill.Bind(TextBlock.TextProperty, new Binding("Skill") { StringFormat = "Skill: {0}" });
        BindResource(skill, TextBlock.ForegroundProperty, "SolretecLabelBrush");

        var level = new TextBlock { FontSize = 12, FontWeight = FontWeight.SemiBold, Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center };
        // MultiBinding joins two values, so Level 3 with MaxLevel 10 shows "Lv 3 / 10".
        level.Bind(TextBlock.TextProperty, new MultiBinding
        {
            StringFormat = "Lv {0} / {1}",
            Bindings = { new Binding("Level"), new Binding("MaxLevel") },
        });
        // Level and rank show only when IsFound is true, and the "Not yet found" text binds the
        // negated path "!IsFound". Exactly one of the two states is visible at a time.
        level.Bind(Visual.IsVisibleProperty, new Binding("IsFound"));
        BindResource(level, TextBlock.ForegroundProperty, "SolretecLabelBrush");
        var rank = new TextBlock { FontSize = 12, FontWeight = FontWeight.SemiBold, VerticalAlignment = VerticalAlignment.Center };
        rank.Bind(TextBlock.TextProperty, new Binding("Rank"));
        rank.Bind(Visual.IsVisibleProperty, new Binding("IsFound"));
        BindResource(rank, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        var notFound = new TextBlock { Text = "Not yet found", FontSize = 12, FontStyle = FontStyle.Italic, VerticalAlignment = VerticalAlignment.Center };
        notFound.Bind(Visual.IsVisibleProperty, new Binding("!IsFound"));
        BindResource(notFound, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");

        var card = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12),
            Margin = new Thickness(0, 0, 0, 10),
            Child = new DockPanel
            {
                Children =
                {
                    new StackPanel { Orientation = Orientation.Horizontal, [DockPanel.DockProperty] = Dock.Right, Children = { level, rank, notFound } },
                    new StackPanel { Spacing = 4, Children = { name, skill } },
                }
            },
        };
        // The whole card's opacity follows each entry's EntryOpacity, so the item can dim itself.
        card.Bind(Visual.OpacityProperty, new Binding("EntryOpacity"));
        BindResource(card, Border.BackgroundProperty, "SolretecPanelBrush");
        BindResource(card, Border.BorderBrushProperty, "SolretecBorderBrush");
        return card;
    }

    /// <summary>
    /// Always-drop rows use exactly the same layout as normal drops.
    /// </summary>
    private Control BuildAlwaysDropEntry() => BuildNormalDropEntry();

    /// <summary>
    /// The drop row puts the item name in the star column and ChanceText in the Auto column, so
    /// chance values line up on the right edge.
    /// </summary>
    private Control BuildNormalDropEntry()
    {
        var row = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Margin = new Thickness(0, 0, 0, 6) };
        row.Children.Add(new TextBlock { FontSize = 14, Foreground = FindBrush("SolretecTextBrush"), [!TextBlock.TextProperty] = new Binding("Name") });
        var chance = new TextBlock { FontSize = 14, Foreground = FindBrush("SolretecLabelBrush"), [!TextBlock.TextProperty] = new Binding("ChanceText") };
        Grid.SetColumn(chance, 1);
        row.Children.Add(chance);
        return row;
    }
}
