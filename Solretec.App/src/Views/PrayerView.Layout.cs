/*
 * Builds the Prayer page entirely in code: local text-box and card styles, a header with level,
 * XP, prayer points, altar and ward controls, then a scrolling list of prayer and bone cards, all
 * bound by property name to the DataContext. ScrollSectionIntoView relies on that tree shape and
 * is handed to a PrayerViewModel as its scroll callback.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Avalonia.Threading;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class PrayerView : UserControl
{
    public PrayerView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Yields null when there is no current application, the key is missing, or the resource is not
    /// a brush.
    /// </summary>
    private static IBrush? ResourceBrush(string key) => Application.Current?.FindResource(key) as IBrush;

    private static TextBlock HelpHeading(string text) => new TextBlock { Text = text, Classes = { "helpheading" } };

    private static TextBlock HelpParagraph(string text) => new TextBlock
    {
        Text = text,
        TextWrapping = TextWrapping.Wrap,
        FontSize = 12.5,
        Foreground = ResourceBrush("SolretecTextBrush"),
    };

    private void InitializeComponent()
    {
        Background = ResourceBrush("SolretecBgBrush");

        Styles.Add(new Style(x => x.OfType<Button>().Class("prayercard").Class("active").Template().OfType<Border>().Name("PART_Border"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x4DED93B1)),
                new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0xFFED93B1)),
            }
        });
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("wardthreshold"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, ResourceBrush("SolretecIconBgBrush")),
                new Setter(TemplatedControl.BorderBrushProperty, ResourceBrush("SolretecBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(5)),
                new Setter(TemplatedControl.ForegroundProperty, ResourceBrush("SolretecTextBrush")),
                new Setter(TextBox.CaretBrushProperty, ResourceBrush("SolretecAccentBrush")),
                new Setter(TextBox.SelectionBrushProperty, new ImmutableSolidColorBrush(0x4DED93B1)),
            }
        });
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("wardthreshold").Class(":pointerover").Template().OfType<Border>().Name("PART_BorderElement"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, ResourceBrush("SolretecIconBgBrush")),
                new Setter(Border.BorderBrushProperty, ResourceBrush("SolretecBorderAccentBrush")),
            }
        });
        Styles.Add(new Style(x => x.OfType<TextBox>().Class("wardthreshold").Class(":focus").Template().OfType<Border>().Name("PART_BorderElement"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, ResourceBrush("SolretecIconBgBrush")),
                new Setter(Border.BorderBrushProperty, ResourceBrush("SolretecAccentBrush")),
            }
        });

        var root = new DockPanel();
        Content = root;

        var header = new Border
        {
            Background = ResourceBrush("SolretecPanelBrush"),
            BorderBrush = ResourceBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(0, 0, 0, 1),
            Padding = new Thickness(28, 18, 28, 20),
        };
        DockPanel.SetDock(header, Dock.Top);
        root.Children.Add(header);

        var headerStack = new StackPanel();
        header.Child = headerStack;

        var titleGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        headerStack.Children.Add(titleGrid);

        var title = new TextBlock
        {
            Text = "Prayer",
            FontSize = 22,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecTextBrush"),
        };
        Grid.SetColumn(title, 0);
        titleGrid.Children.Add(title);

        var levelStack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(levelStack, 1);
        titleGrid.Children.Add(levelStack);

        levelStack.Children.Add(new TextBlock
        {
            Text = "Level",
            FontSize = 13,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        });

        var levelValue = new TextBlock
        {
            FontSize = 20,
            FontWeight = FontWeight.Bold,
            Foreground = ResourceBrush("SolretecAccentBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        };
        levelValue.Bind(TextBlock.TextProperty, new Binding("Level"));
        levelStack.Children.Add(levelValue);

        var xpBarGrid = new Grid { Margin = new Thickness(0, 12, 0, 0) };
        headerStack.Children.Add(xpBarGrid);

        var xpBar = new ProgressBar
        {
            Maximum = 1,
            Height = 5,
            CornerRadius = new CornerRadius(2.5),
            Foreground = ResourceBrush("SolretecAccentBrush"),
            Background = new ImmutableSolidColorBrush(0xFF221E26),
        };
        xpBar.Bind(RangeBase.ValueProperty, new Binding("LevelProgress"));
        xpBarGrid.Children.Add(xpBar);

        var xpRow = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Margin = new Thickness(0, 5, 0, 0),
        };
        headerStack.Children.Add(xpRow);

        var xpText = new TextBlock
        {
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
        };
        Grid.SetColumn(xpText, 0);
        xpText.Bind(TextBlock.TextProperty, new Binding("XpText"));
        xpRow.Children.Add(xpText);

        var helpButton = new Button { Content = "?", Classes = { "helpicon" } };
        Grid.SetColumn(helpButton, 1);
        xpRow.Children.Add(helpButton);

        var helpStack = new StackPanel { Spacing = 14 };
        helpStack.Children.Add(HelpParagraph("Prayer has two sides: burying bones for experience, and activating prayers that boost your combat stats at the cost of a draining resource."));

        var buryingSection = new StackPanel { Spacing = 6 };
        buryingSection.Children.Add(HelpHeading("BURYING BONES"));
        buryingSection.Children.Add(HelpParagraph("Burying a bone consumes it and grants Prayer experience — like Firemaking, it produces no item, just XP. Better bones require a higher Prayer level and grant more experience per bury, but also take longer."));
        helpStack.Children.Add(buryingSection);

        var pointsSection = new StackPanel { Spacing = 6 };
        pointsSection.Children.Add(HelpHeading("PRAYER POINTS"));
        pointsSection.Children.Add(HelpParagraph("Your maximum Prayer Points grows with your Prayer level. So level 10 gives 20 points, level 99 gives 198."));
        pointsSection.Children.Add(HelpParagraph("Prayer Points don't regenerate on their own — buy Prayer Potions from the Shop (any quantity you like) and Pray at the Altar to spend them. Each potion is a single measured dose worth exactly 1 Prayer Point, so topping off the pool never wastes one — it spends precisely as many potions as points are missing."));
        helpStack.Children.Add(pointsSection);

        var activeSection = new StackPanel { Spacing = 6 };
        activeSection.Children.Add(HelpHeading("ACTIVE PRAYERS"));
        activeSection.Children.Add(HelpParagraph("Once you have levels to spare, toggle on Active Prayers from the Prayer page. Each active prayer boosts a stat (or trades one stat for another) while continuously draining your Prayer Points — several prayers can run at once, and their drain rates simply add up. When your points hit zero, every active prayer switches off automatically."));
        activeSection.Children.Add(HelpParagraph("All bonuses are percentage-based, so they scale with whatever gear you're already wearing rather than becoming trivial at high level. Requirements are deliberately front-loaded (level 1–45, not spread out to 99 like equipment) — Prayer Points are the real gating resource at low level, not the unlock level, so most prayers are reachable early and differentiate by cost/effect rather than by when you get them."));
        helpStack.Children.Add(activeSection);

        helpButton.Flyout = new Flyout
        {
            Placement = PlacementMode.BottomEdgeAlignedRight,
            Content = new Border
            {
                Classes = { "helppopover" },
                Child = helpStack,
            },
        };

        var summaryText = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecAccentBrush"),
            Margin = new Thickness(0, 6, 0, 0),
        };
        summaryText.Bind(TextBlock.TextProperty, new Binding("ActivitySummary.Text"));
        summaryText.Bind(Visual.IsVisibleProperty, new Binding("ActivitySummary.IsVisible"));
        headerStack.Children.Add(summaryText);

        var pointsGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Margin = new Thickness(0, 16, 0, 0),
        };
        headerStack.Children.Add(pointsGrid);

        var pointsStack = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(pointsStack, 0);
        pointsGrid.Children.Add(pointsStack);

        var pointsBar = new ProgressBar
        {
            Maximum = 1,
            Height = 8,
            CornerRadius = new CornerRadius(4),
            Foreground = new ImmutableSolidColorBrush(0xFF639922),
            Background = new ImmutableSolidColorBrush(0xFF221E26),
        };
        pointsBar.Bind(RangeBase.ValueProperty, new Binding("PrayerPointsFraction"));
        pointsStack.Children.Add(pointsBar);

        var pointsText = new TextBlock
        {
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            Margin = new Thickness(0, 5, 0, 0),
        };
        pointsText.Bind(TextBlock.TextProperty, new Binding("PrayerPointsText"));
        pointsStack.Children.Add(pointsText);

        var altarStack = new StackPanel
        {
            Margin = new Thickness(16, 0, 0, 0),
            Spacing = 6,
        };
        Grid.SetColumn(altarStack, 1);
        pointsGrid.Children.Add(altarStack);

        var potionRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        altarStack.Children.Add(potionRow);

        var iconPanel = new Panel();
        potionRow.Children.Add(new Border
        {
            Width = 20,
            Height = 20,
            CornerRadius = new CornerRadius(10),
            Background = ResourceBrush("SolretecIconBgBrush"),
            Child = iconPanel,
        });

        var potionImage = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(2),
        };
        potionImage.Bind(Image.SourceProperty, new Binding("PotionIcon"));
        potionImage.Bind(Visual.IsVisibleProperty, new Binding("HasPotionIcon"));
        RenderOptions.SetBitmapInterpolationMode(potionImage, BitmapInterpolationMode.HighQuality);
        iconPanel.Children.Add(potionImage);

        var potionGlyph = new TextBlock
        {
            Text = "🧪",
            FontSize = 10,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        potionGlyph.Bind(Visual.IsVisibleProperty, new Binding("!HasPotionIcon"));
        iconPanel.Children.Add(potionGlyph);

        var potionCount = new TextBlock
        {
            FontSize = 11.5,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        };
        potionCount.Bind(TextBlock.TextProperty, new Binding("PotionCount") { StringFormat = "×{0} Prayer Potions" });
        potionRow.Children.Add(potionCount);

        var prayButton = new Button
        {
            Theme = Application.Current?.FindResource("CardButtonTheme") as ControlTheme,
            Background = new ImmutableSolidColorBrush(0xFFAC6782),
            CornerRadius = new CornerRadius(8),
            HorizontalAlignment = HorizontalAlignment.Right,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
            Content = new TextBlock
            {
                Text = "Pray at the Altar",
                FontSize = 13,
                FontWeight = FontWeight.SemiBold,
                Margin = new Thickness(18, 10, 18, 10),
            },
        };
        prayButton.Bind(Button.CommandProperty, new Binding("PrayAtAltarCommand"));
        altarStack.Children.Add(prayButton);

        var refillMessage = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = WarningBrush,
            HorizontalAlignment = HorizontalAlignment.Right,
            TextWrapping = TextWrapping.Wrap,
            MaxWidth = 220,
            TextAlignment = TextAlignment.Right,
        };
        refillMessage.Bind(TextBlock.TextProperty, new Binding("RefillMessage"));
        refillMessage.Bind(Visual.IsVisibleProperty, new Binding("HasRefillMessage"));
        altarStack.Children.Add(refillMessage);

        var wardGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        headerStack.Children.Add(new Border
        {
            Margin = new Thickness(0, 16, 0, 0),
            Background = ResourceBrush("SolretecIconBgBrush"),
            BorderBrush = ResourceBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(14, 10, 14, 10),
            Child = wardGrid,
        });

        var wardActiveText = new TextBlock
        {
            FontSize = 11.5,
            FontWeight = FontWeight.SemiBold,
            TextWrapping = TextWrapping.Wrap,
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = ResourceBrush("SolretecAccentBrush"),
        };
        Grid.SetColumn(wardActiveText, 0);
        wardActiveText.Bind(TextBlock.TextProperty, new Binding("WardStatusText"));
        wardActiveText.Bind(Visual.IsVisibleProperty, new Binding("IsWardActive"));
        wardGrid.Children.Add(wardActiveText);

        var wardInactiveText = new TextBlock
        {
            FontSize = 11.5,
            TextWrapping = TextWrapping.Wrap,
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
        };
        Grid.SetColumn(wardInactiveText, 0);
        wardInactiveText.Bind(TextBlock.TextProperty, new Binding("WardStatusText"));
        wardInactiveText.Bind(Visual.IsVisibleProperty, new Binding("!IsWardActive"));
        wardGrid.Children.Add(wardInactiveText);

        var thresholdStack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(12, 0, 0, 0),
        };
        Grid.SetColumn(thresholdStack, 1);
        thresholdStack.Bind(Visual.IsVisibleProperty, new Binding("ShowWardThreshold"));
        wardGrid.Children.Add(thresholdStack);

        thresholdStack.Children.Add(new TextBlock
        {
            Text = "Refill under",
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        });

        var thresholdBox = new TextBox
        {
            Classes = { "wardthreshold" },
            Width = 52,
            Padding = new Thickness(6, 3, 6, 3),
            FontSize = 11,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
        };
        thresholdBox.Bind(TextBox.TextProperty, new Binding("WardThresholdText"));
        thresholdStack.Children.Add(thresholdBox);

        thresholdStack.Children.Add(new TextBlock
        {
            Text = "%",
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        });

        var scroller = new ScrollViewer();
        root.Children.Add(scroller);

        var sections = new StackPanel();
        scroller.Content = sections;

        sections.Children.Add(new TextBlock
        {
            Text = "Active Prayers",
            FontSize = 13,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecLabelBrush"),
            Margin = new Thickness(28, 20, 28, 8),
        });

        var prayerCards = new ItemsControl
        {
            Padding = new Thickness(4, 0, 4, 4),
            ItemsPanel = new FuncTemplate<Panel?>(CreatePrayerCardsPanel),
            ItemTemplate = new FuncDataTemplate<PrayerToggleCardViewModel>((card, _) => CreatePrayerCard(card)),
        };
        prayerCards.Bind(ItemsControl.ItemsSourceProperty, new Binding("PrayerCards"));
        ScrollViewer.SetHorizontalScrollBarVisibility(prayerCards, ScrollBarVisibility.Disabled);
        ScrollViewer.SetVerticalScrollBarVisibility(prayerCards, ScrollBarVisibility.Disabled);
        sections.Children.Add(prayerCards);

        sections.Children.Add(new TextBlock
        {
            Text = "Bury Bones",
            FontSize = 13,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecLabelBrush"),
            Margin = new Thickness(28, 12, 28, 8),
        });

        var boneCards = new ItemsControl
        {
            Padding = new Thickness(4, 0, 4, 4),
            ItemsPanel = new FuncTemplate<Panel?>(CreateBoneCardsPanel),
            ItemTemplate = new FuncDataTemplate<PrayerBoneCardViewModel>((card, _) => CreateBoneCard(card)),
        };
        boneCards.Bind(ItemsControl.ItemsSourceProperty, new Binding("BoneCards"));
        ScrollViewer.SetHorizontalScrollBarVisibility(boneCards, ScrollBarVisibility.Disabled);
        ScrollViewer.SetVerticalScrollBarVisibility(boneCards, ScrollBarVisibility.Disabled);
        sections.Children.Add(boneCards);
    }

    public void ScrollSectionIntoView(string sectionName)
    {
        // Needs the ScrollViewer to stay the DockPanel's last child with a StackPanel as content;
        // otherwise the call does nothing.
        if (Content is DockPanel root && root.Children.LastOrDefault() is ScrollViewer scroller &&
            scroller.Content is StackPanel stack && PrayerSections.FindSection(stack, sectionName) is { } header)
        {
            // Posting defers the scroll until queued UI-thread work such as layout has run.
            Dispatcher.UIThread.Post(() => PrayerSections.ApplyScroll(scroller, stack, header));
        }
    }

    protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // Also done on DataContext change, so a view model assigned before or after loading still
        // gets the callback.
        if (DataContext is PrayerViewModel vm)
            vm.SetScrollAction(ScrollSectionIntoView);
    }

    protected override void OnDataContextChanged(System.EventArgs e)
    {
        base.OnDataContextChanged(e);
        if (DataContext is PrayerViewModel vm)
            vm.SetScrollAction(ScrollSectionIntoView);
    }
}
