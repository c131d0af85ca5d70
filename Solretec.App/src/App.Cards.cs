/*
 * Builds the activity card for each ActivityCardViewModel as a tree of controls made in code,
 * whose dynamic parts bind by property name to the view model that becomes the card's DataContext.
 * BuildRecipeCard puts a themed Button around a seven-row grid and fills the rows in order: accent
 * strip, header, summary, progress, time left, boosts, and artwork with its warning overlay. Two
 * pairs of panel and item factories lay out the ingredient chips and the boost texts. The three
 * template factories at the end wrap BuildRecipeCard in FuncDataTemplate objects that reach the
 * running App through Application.Current, so every displayed item gets its own new card. Brushes
 * and themes are read from the application resources at the moment a card is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App;

/// <summary>
/// The activity cards of the skill pages. BuildRecipeCard and FindBrush are moved from App.XamlStartup.cs (left out of
/// the build); the ingredient and boost pieces it calls are written from the layouts of App.CompiledIngredientChips.cs (Build_28,
/// Build_29), whose decompiled closures don't compile against the public Avalonia API.
/// </summary>
public partial class App
{
    /// <summary>
    /// Returns null both when the key is absent and when the resource found is not an IBrush, and
    /// callers assign the result directly without checking it.
    /// </summary>
    private IBrush? FindBrush(string key) => this.FindResource(key) as IBrush;

    // Recipe card: accent strip, title row with badges, ingredient/output summary,
    // progress, time left, boosts and artwork with an optional warning overlay.
    // Without artwork (ActivityCraftingCardTemplate) the card keeps only the rows above it.
    private Control BuildRecipeCard(bool withArtwork)
    {
        // SelectCommand fires for clicks that no inner button handles. The title and the tiered
        // ingredient chips have their own commands. Binding Opacity to CardOpacity lets the view
        // model dim the whole card. The fixed 280 width is a local value, so it takes precedence
        // over the Stretch alignment that CardButtonTheme sets.
        var card = new Button
        {
            Theme = this.FindResource("CardButtonTheme") as ControlTheme,
            [!Button.CommandProperty] = new Binding("SelectCommand"),
            [!Visual.OpacityProperty] = new Binding("CardOpacity"),
            Width = 280,
        };

        // Row 1 of the card grid, because row 0 is the 3-pixel accent strip. The bonus description
        // and status lines below the title row are shown only while HasBonus or HasStatus is true.
        // The bonus badge in the title row follows the same HasBonus flag, so the badge and its
        // description appear and disappear together.
        var header = new StackPanel
        {
            [Grid.RowProperty] = 1,
            Margin = new Thickness(14, 12, 14, 8),
            Spacing = 3,
            Children =
            {
                new Grid
                {
                    // The star column gives the title whatever width the two Auto-sized badges
                    // leave. A long recipe name is then cut with an ellipsis instead of pushing
                    // the badges past the card's 280 pixels. The bonus badge formats its text with
                    // "✦{0}", so a BonusText of "10%" is shown as "✦10%".
                    ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto"),
                    Children =
                    {
                        new Button
                        {
                            // The title is a nested Button bound to OpenRecipeCommand, so a click
                            // on the name is handled there instead of selecting the card. It sets
                            // its own Foreground, which is a local value that takes precedence
                            // over the text colour that InlineLinkButtonTheme inherits down and
                            // changes on hover.
                            [Grid.ColumnProperty] = 0,
                            Theme = this.FindResource("InlineLinkButtonTheme") as ControlTheme,
                            [!Button.CommandProperty] = new Binding("OpenRecipeCommand"),
                            Content = new TextBlock
                            {
                                [!TextBlock.TextProperty] = new Binding("Recipe.DisplayName"),
                                FontSize = 15,
                                FontWeight = FontWeight.SemiBold,
                                Foreground = FindBrush("SolretecTextBrush"),
                                TextTrimming = TextTrimming.CharacterEllipsis,
                            },
                        },
                        new Border
                        {
                            [Grid.ColumnProperty] = 1,
                            [!Visual.IsVisibleProperty] = new Binding("HasBonus"),
                            Background = Brush.Parse("#26D8A657"),
                            CornerRadius = new CornerRadius(3),
                            Padding = new Thickness(6, 2),
                            VerticalAlignment = VerticalAlignment.Center,
                            Margin = new Thickness(6, 0, 0, 0),
                            [!ToolTip.TipProperty] = new Binding("BonusTooltip"),
                            Child = new TextBlock
                            {
                                [!TextBlock.TextProperty] = new Binding("BonusText") { StringFormat = "✦{0}" },
                                FontSize = 11,
                                FontWeight = FontWeight.SemiBold,
                                Foreground = Brush.Parse("#D8A657"),
                            },
                        },
                        new Border
                        {
                            [Grid.ColumnProperty] = 2,
                            [!Border.BackgroundProperty] = new Binding("AccentBrush"),
                            CornerRadius = new CornerRadius(3),
                            Padding = new Thickness(6, 2),
                            VerticalAlignment = VerticalAlignment.Center,
                            Margin = new Thickness(6, 0, 0, 0),
                            Child = new TextBlock
                            {
                                [!TextBlock.TextProperty] = new Binding("CategoryName"),
                                FontSize = 11,
                                FontWeight = FontWeight.SemiBold,
                                Foreground = Brushes.White,
                            },
                        },
                    },
                },
                new TextBlock
                {
                    [!TextBlock.TextProperty] = new Binding("BonusDescription"),
                    [!Visual.IsVisibleProperty] = new Binding("HasBonus"),
                    FontSize = 11,
                    Foreground = FindBrush("SolretecTextMutedBrush"),
                },
                new TextBlock
                {
                    [!TextBlock.TextProperty] = new Binding("StatusText"),
                    [!Visual.IsVisibleProperty] = new Binding("HasStatus"),
                    FontSize = 11,
                    Foreground = FindBrush("SolretecTextMutedBrush"),
                },
            },
        };

        // Row 2 holds a two-row grid: small labels in row 0 with their values directly below in
        // row 1. The ingredient column takes the star width, and the output, owned and XP columns
        // are Auto-sized and right-aligned. The ingredient and output labels share the visibility
        // flag of their values, so each pair collapses together. Owned and XP have no visibility
        // binding and always show.
        var summary = new Grid
        {
            [Grid.RowProperty] = 2,
            Margin = new Thickness(14, 0, 14, 10),
            ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto"),
            RowDefinitions = new RowDefinitions("Auto,Auto"),
            Children =
            {
                new TextBlock
                {
                    // The ingredient list gets a horizontal panel from CreateIngredientsPanel and
                    // a chip from CreateIngredientItem for each IngredientViewModel. The template
                    // ignores its arguments, so each chip binds to its item only through the
                    // DataContext it inherits.
                    [Grid.RowProperty] = 0,
                    [Grid.ColumnProperty] = 0,
                    Text = "INGREDIENTS",
                    [!Visual.IsVisibleProperty] = new Binding("HasIngredients"),
                    FontSize = 9,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecLabelBrush"),
                },
                new ItemsControl
                {
                    [Grid.RowProperty] = 1,
                    [Grid.ColumnProperty] = 0,
                    [!ItemsControl.ItemsSourceProperty] = new Binding("Ingredients"),
                    [!Visual.IsVisibleProperty] = new Binding("HasIngredients"),
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(0, 5, 0, 0),
                    ItemsPanel = new FuncTemplate<Panel?>(CreateIngredientsPanel),
                    ItemTemplate = new FuncDataTemplate<IngredientViewModel>((_, _) => CreateIngredientItem()),
                },
                new TextBlock
                {
                    [Grid.RowProperty] = 0,
                    [Grid.ColumnProperty] = 1,
                    Text = "OUTPUT",
                    [!Visual.IsVisibleProperty] = new Binding("HasOutput"),
                    FontSize = 9,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecLabelBrush"),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(10, 0, 0, 0),
                },
                new TextBlock
                {
                    [Grid.RowProperty] = 1,
                    [Grid.ColumnProperty] = 1,
                    [!TextBlock.TextProperty] = new Binding("OutputDisplay"),
                    [!Visual.IsVisibleProperty] = new Binding("HasOutput"),
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 15,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecTextBrush"),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(10, 0, 0, 0),
                },
                new TextBlock
                {
                    [Grid.RowProperty] = 0,
                    [Grid.ColumnProperty] = 2,
                    Text = "OWNED",
                    FontSize = 9,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecLabelBrush"),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(10, 0, 0, 0),
                },
                new TextBlock
                {
                    [Grid.RowProperty] = 1,
                    [Grid.ColumnProperty] = 2,
                    [!TextBlock.TextProperty] = new Binding("OwnedDisplay"),
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 15,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecTextBrush"),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(10, 0, 0, 0),
                },
                new TextBlock
                {
                    [Grid.RowProperty] = 0,
                    [Grid.ColumnProperty] = 3,
                    Text = "XP",
                    FontSize = 9,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecLabelBrush"),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(10, 0, 0, 0),
                },
                new TextBlock
                {
                    [Grid.RowProperty] = 1,
                    [Grid.ColumnProperty] = 3,
                    [!TextBlock.TextProperty] = new Binding("Recipe.ExperienceDisplay"),
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 15,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = FindBrush("SolretecAccentBrush"),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(10, 0, 0, 0),
                },
            },
        };

        // With Minimum 0 and Maximum 1, Progress is read as a fraction. For example, 0.25 fills a
        // quarter of the 5-pixel bar.
        var progress = new ProgressBar
        {
            [Grid.RowProperty] = 3,
            Minimum = 0,
            Maximum = 1,
            [!ProgressBar.ValueProperty] = new Binding("Progress"),
            Height = 5,
            Margin = new Thickness(14, 0, 14, 12),
            CornerRadius = new CornerRadius(2),
            Foreground = FindBrush("SolretecAccentBrush"),
            Background = Brush.Parse("#2A2330"),
        };

        // The StringFormat wraps the view model's text. For example, a TimeLeftDisplay of "3m 20s"
        // is shown as "Total time left: 3m 20s". This row has no visibility binding.
        var timeLeft = new TextBlock
        {
            [Grid.RowProperty] = 4,
            [!TextBlock.TextProperty] = new Binding("TimeLeftDisplay") { StringFormat = "Total time left: {0}" },
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(14, 0, 14, 8),
            FontSize = 11,
            Foreground = FindBrush("SolretecTextMutedBrush"),
        };

        // The item template is typed as object and CreateBoostItem binds to ".", so a boost of any
        // type is shown as its converted text. The whole row is hidden while HasBoosts is false.
        var boosts = new ItemsControl
        {
            [Grid.RowProperty] = 5,
            [!ItemsControl.ItemsSourceProperty] = new Binding("Boosts"),
            [!Visual.IsVisibleProperty] = new Binding("HasBoosts"),
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(14, 0, 14, 8),
            ItemsPanel = new FuncTemplate<Panel?>(CreateBoostsPanel),
            ItemTemplate = new FuncDataTemplate<object>((_, _) => CreateBoostItem()),
        };

        // This panel sits in row 6, the star row. IsVisible is set once from withArtwork rather
        // than bound, so a card built without artwork never shows this panel. Inside it, a
        // placeholder and the image share one flag, so exactly one of the two is visible at a
        // time.
        var artwork = new Panel
        {
            [Grid.RowProperty] = 6,
            Height = 200,
            Margin = new Thickness(12, 0, 12, 12),
            IsVisible = withArtwork,
            Children =
            {
                new Border
                {
                    // The "!" prefix is Avalonia's binding negation, so this placeholder shows
                    // only while IconFound is false.
                    Background = FindBrush("SolretecIconBgBrush"),
                    CornerRadius = new CornerRadius(4),
                    [!Visual.IsVisibleProperty] = new Binding("!IconFound"),
                },
                new Image
                {
                    [!Image.SourceProperty] = new Binding("IconImage"),
                    [!Visual.IsVisibleProperty] = new Binding("IconFound"),
                    Stretch = Stretch.Uniform,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                },
            },
        };

        // Children[1] is the Image, because index 0 is the placeholder Border. Reordering the
        // panel's children would move this setting onto the wrong control. High-quality
        // interpolation smooths the icon as Stretch.Uniform scales it into the 200-pixel-high
        // area.
        RenderOptions.SetBitmapInterpolationMode(artwork.Children[1], BitmapInterpolationMode.HighQuality);

        // The warning shares row 6 with the artwork and is added to the grid after it, so it draws
        // on top. IsHitTestVisible false lets clicks on the warning reach the card. On a card
        // without artwork, the warning is the only visible element in that row.
        var warning = new Border
        {
            [Grid.RowProperty] = 6,
            [!Visual.IsVisibleProperty] = new Binding("HasWarning"),
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Background = Brush.Parse("#EE3A1414"),
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(10, 4),
            Child = new TextBlock
            {
                [!TextBlock.TextProperty] = new Binding("WarningText"),
                FontSize = 11,
                FontWeight = FontWeight.SemiBold,
                Foreground = Brush.Parse("#FF8A80"),
            },
        };

        // The grid is wrapped in a Panel as the Button's single content. CardButtonTheme stretches
        // that content to the button's full width and height.
        card.Content = new Panel
        {
            Children =
            {
                new Grid
                {
                    // The rows are the 3-pixel strip, five Auto rows, and a star row for the
                    // artwork. With artwork, MinHeight 440 gives the star row whatever the Auto
                    // rows leave. For example, if those rows need 180 pixels, the star row gets
                    // 440 − 3 − 180 = 257 pixels, of which the 200-pixel artwork and its 12-pixel
                    // bottom margin use 212. Without artwork, the card shrinks to its content.
                    RowDefinitions = new RowDefinitions("3,Auto,Auto,Auto,Auto,Auto,*"),
                    MinHeight = withArtwork ? 440 : 0,
                    Children =
                    {
                        new Border
                        {
                            // The Height of 3 matches the fixed "3" row height. The strip uses the
                            // same AccentBrush binding as the category badge, so both share one
                            // colour.
                            [Grid.RowProperty] = 0,
                            Height = 3,
                            [!Border.BackgroundProperty] = new Binding("AccentBrush"),
                        },
                        header,
                        summary,
                        progress,
                        timeLeft,
                        boosts,
                        artwork,
                        warning,
                    },
                },
            },
        };

        // Each call builds a new control tree, so no control is shared between cards. The template
        // factories call this method once per displayed item.
        return card;
    }

    // The layout of App.CompiledIngredientChips.cs Build_28: ingredients side by side.
    private static Panel CreateIngredientsPanel() => new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };

    // The layout of App.CompiledIngredientChips.cs Build_29: a rounded chip with the item's icon and its name and counts.
    private Control CreateIngredientItem()
    {
        // While HasIcon is false, the 14-pixel icon is hidden and the chip shows only the name.
        var icon = new Image
        {
            [!Image.SourceProperty] = new Binding(nameof(IngredientViewModel.Icon)),
            [!Visual.IsVisibleProperty] = new Binding(nameof(IngredientViewModel.HasIcon)),
            Width = 14,
            Height = 14,
            Stretch = Stretch.Uniform,
        };
        // High-quality interpolation smooths the icon when it is scaled down to 14 pixels. The
        // chip's name sets its own accent Foreground, so the link theme's hover colour does not
        // change it.
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        // A tiered ingredient's chip picks the next tier when clicked; other chips let the click reach the card.
        return new Button
        {
            Theme = this.FindResource("InlineLinkButtonTheme") as ControlTheme,
            [!Button.CommandProperty] = new Binding(nameof(IngredientViewModel.NextTierCommand)),
            [!InputElement.IsHitTestVisibleProperty] = new Binding(nameof(IngredientViewModel.HasTiers)),
            Content = new Border
            {
                Background = FindBrush("SolretecIconBgBrush"),
                CornerRadius = new CornerRadius(10),
                Padding = new Thickness(4, 2),
                [!ToolTip.TipProperty] = new Binding(nameof(IngredientViewModel.Description)),
                Child = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 3,
                    Children =
                    {
                        icon,
                        new TextBlock
                        {
                            [!TextBlock.TextProperty] = new Binding(nameof(IngredientViewModel.Name)),
                            FontSize = 10,
                            FontWeight = FontWeight.SemiBold,
                            Foreground = FindBrush("SolretecAccentBrush"),
                        },
                    },
                },
            },
        };
    }

    // No boost layout survives (Build_40/41 are missing): boosts side by side, each as its text.
    private static Panel CreateBoostsPanel() => new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };

    /// <summary>
    /// Binding "." uses the boost item itself as the text, so each boost is shown as the converted
    /// text of its object.
    /// </summary>
    private Control CreateBoostItem() => new TextBlock
    {
        [!TextBlock.TextProperty] = new Binding("."),
        FontSize = 10,
        Foreground = FindBrush("SolretecAccentBrush"),
    };

    /// <summary>
    /// The template resolves the App instance from Application.Current when it builds an item, not
    /// when it is registered. The service provider argument is not used.
    /// </summary>
    private static object? BuildActivityNodeCardTemplate(IServiceProvider? sp) =>
        new FuncDataTemplate<ActivityCardViewModel>((_, _) => ((App)Current!).BuildRecipeCard(withArtwork: true));

    /// <summary>
    /// The crafting variant builds the card without artwork. The artwork panel stays hidden, and
    /// the grid's MinHeight is 0, so the card is only as tall as its rows.
    /// </summary>
    private static object? BuildActivityCraftingCardTemplate(IServiceProvider? sp) =>
        new FuncDataTemplate<ActivityCardViewModel>((_, _) => ((App)Current!).BuildRecipeCard(withArtwork: false));

    /// <summary>
    /// The photo variant builds exactly what the node template builds: a card with artwork.
    /// </summary>
    private static object? BuildActivityCraftingCardTemplatePhoto(IServiceProvider? sp) =>
        new FuncDataTemplate<ActivityCardViewModel>((_, _) => ((App)Current!).BuildRecipeCard(withArtwork: true));
}
