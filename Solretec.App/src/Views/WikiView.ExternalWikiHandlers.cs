/*
 * Handles user interaction for the wiki view and builds entry cards in code. Search key presses
 * may run a drop-table enrichment before refreshing the filter, and a flag keeps a second
 * enrichment from starting while one is awaited; filter changes only refresh. Tapping a drop or
 * shop item with a positive id fetches item details, price and equipment stats through two API
 * clients, which are created on first use and kept in fields, then hands the results to the view
 * model. Hovering an entry image animates one dimension between a fixed 90-unit size and the
 * entry's effective size. Card controls bind to properties of each entry's data context rather
 * than holding values themselves.
 */
using System;
using System.Threading.Tasks;
using Solretec.Core;
using Solretec.Core.Api;
using Solretec.Core.Db;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.Threading;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    /// <summary>
    /// Resting edge length for an entry image; cards start at this width and height, and pointer
    /// exit animates the grown dimension back to it.
    /// </summary>
    private const double NpcImageSize = 90;

    /// <summary>
    /// Set while an enrichment is awaited so key presses arriving meanwhile skip starting another
    /// one; volatile so reads see the latest write.
    /// </summary>
    private volatile bool _enriching;
    /// <summary>
    /// Both clients stay null until the first item tap, then are reused for every later tap.
    /// </summary>
    private OsrsWikiApiClient? _osrsWiki;
    private OsrsPriceApiClient? _osrsPrice;

    public WikiView()
    {
        InitializeComponent();
    }

    private void OnEntryClick(object? sender, RoutedEventArgs e)
    {
        // The task is discarded, so the click returns at once and failures of the selection are
        // not observed here.
        if (sender is Button btn && btn.DataContext is WikiEntryViewModel vm && DataContext is WikiViewModel wikiVm)
            _ = wikiVm.SelectEntryAsync(vm);
    }

    private async void OnSearchKeyUp(object? sender, KeyEventArgs e)
    {
        if (DataContext is not WikiViewModel vm) return;
        // Enrichment runs only for a non-empty search when none is pending; e.g. two quick key ups
        // while typing "go" mean the second sees the flag set, skips enrichment and goes straight
        // to the refresh.
        if (!string.IsNullOrEmpty(vm.SearchText) && !_enriching)
        {
            _enriching = true;
            // Failures are logged and swallowed so the refresh below still runs; finally clears
            // the flag even on error so later key presses can enrich again.
            try { await vm.EnrichDropTablesAsync(); }
            catch (Exception ex) { Console.Error.WriteLine($"[beltaren-app] EnrichDropTablesAsync failed: {ex.Message}"); }
            finally { _enriching = false; }
        }
        // Runs on every key up, and after the enrichment finishes when one ran, so the filtered
        // list reflects any enriched drop tables.
        vm.RefreshFilter();
    }

    private void OnFiltersChanged(object? sender, RoutedEventArgs e)
    {
        if (DataContext is WikiViewModel vm) vm.RefreshFilter();
    }

    // ── Detail panel item tap handlers ───────────────────────────────

    private void DropEntry_Tapped(object? sender, TappedEventArgs e)
    {
        // An id of zero or below means there is nothing to look up, so the tap does nothing.
        if (sender is StackPanel panel && panel.DataContext is DropItemViewModel drop && drop.ItemId > 0)
            _ = ShowOsrsItemDetailAsync(drop.ItemId);
    }

    private void SellsEntry_Tapped(object? sender, TappedEventArgs e)
    {
        if (sender is StackPanel panel && panel.DataContext is SellsItemViewModel sell && sell.ItemId > 0)
            _ = ShowOsrsItemDetailAsync(sell.ItemId);
    }

    // ── NpcImage hover handlers ──────────────────────────────────────

    private void NpcImage_PointerEntered(object? sender, PointerEventArgs e)
    {
        if (sender is Border border && border.DataContext is WikiEntryViewModel vm)
        {
            // Large images grow in height and others in width, each to the entry's effective size
            // over 150 ms; FillMode.Forward holds the final value after the animation ends instead
            // of snapping back.
            if (vm.HasLargeImage)
                _ = new Avalonia.Animation.Animation
                {
                    Duration = TimeSpan.FromMilliseconds(150),
                    Easing = new Avalonia.Animation.Easings.CubicEaseOut(),
                    FillMode = Avalonia.Animation.FillMode.Forward,
                    Children = { new Avalonia.Animation.KeyFrame { Cue = new Avalonia.Animation.Cue(1.0), Setters = { new Setter(HeightProperty, vm.EffectiveImageHeight) } } }
                }.RunAsync(border);
            else
                _ = new Avalonia.Animation.Animation
                {
                    Duration = TimeSpan.FromMilliseconds(150),
                    Easing = new Avalonia.Animation.Easings.CubicEaseOut(),
                    FillMode = Avalonia.Animation.FillMode.Forward,
                    Children = { new Avalonia.Animation.KeyFrame { Cue = new Avalonia.Animation.Cue(1.0), Setters = { new Setter(WidthProperty, vm.EffectiveImageWidth) } } }
                }.RunAsync(border);
        }
    }

    private void NpcImage_PointerExited(object? sender, PointerEventArgs e)
    {
        if (sender is Border border && border.DataContext is WikiEntryViewModel vm)
        {
            // Mirrors the enter handler: the same dimension that grew animates back to
            // NpcImageSize, and the other dimension stays at its resting value throughout.
            if (vm.HasLargeImage)
                _ = new Avalonia.Animation.Animation
                {
                    Duration = TimeSpan.FromMilliseconds(150),
                    Easing = new Avalonia.Animation.Easings.CubicEaseOut(),
                    FillMode = Avalonia.Animation.FillMode.Forward,
                    Children = { new Avalonia.Animation.KeyFrame { Cue = new Avalonia.Animation.Cue(1.0), Setters = { new Setter(HeightProperty, NpcImageSize) } } }
                }.RunAsync(border);
            else
                _ = new Avalonia.Animation.Animation
                {
                    Duration = TimeSpan.FromMilliseconds(150),
                    Easing = new Avalonia.Animation.Easings.CubicEaseOut(),
                    FillMode = Avalonia.Animation.FillMode.Forward,
                    Children = { new Avalonia.Animation.KeyFrame { Cue = new Avalonia.Animation.Cue(1.0), Setters = { new Setter(WidthProperty, NpcImageSize) } } }
                }.RunAsync(border);
        }
    }

    // ── Wiki data enrichment ─────────────────────────────────────────

    private async Task ShowOsrsItemDetailAsync(int itemId, string? clickedName = null)
    {
        try
        {
            _osrsWiki ??= new OsrsWikiApiClient();
            _osrsPrice ??= new OsrsPriceApiClient();

            // The three requests run one after another, so total latency is their sum; any
            // exception skips the view model update and lands in the catch.
            var item = await _osrsWiki.GetItemDetailsAsync(itemId);
            var price = await _osrsPrice.GetItemPriceAsync(itemId);
            var equipment = await _osrsWiki.GetEquipmentStatsAsync(itemId);

            // DataContext is checked after the awaits because it may have changed while the
            // requests were in flight; if it is no longer a WikiViewModel the results are dropped.
            if (DataContext is WikiViewModel vm)
                vm.ShowOsrsItemDetail(item, price, equipment, clickedName);
        }
        catch (Exception ex)
        {
            // Errors are only logged, so the detail panel stays as it was.
            Console.Error.WriteLine($"[beltaren-app] ShowOsrsItemDetailAsync({itemId}) failed: {ex.Message}");
        }
    }

    // ── Entry card layout ────────────────────────────────────────────

    private Control BuildEntryCard()
    {
        // A zero-alpha background keeps the button invisible while still taking pointer input, so
        // the whole card area is clickable.
        var button = new Button
        {
            Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 10),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Cursor = new Cursor(StandardCursorType.Hand)
        };
        // Inside the card the DataContext is the entry, so the command is reached through the
        // element named WikiRoot, whose DataContext supplies SelectEntryCommand.
        button.Bind(Button.CommandProperty, new Binding("DataContext.SelectEntryCommand") { ElementName = "WikiRoot" });
        // An empty binding passes the entry itself as the command parameter.
        button.Bind(Button.CommandParameterProperty, new Binding());

        var card = new Border
        {
            Background = ResourceBrush("SolretecPanelBrush"),
            BorderBrush = ResourceBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(16, 12)
        };
        button.Content = card;

        // The image column sizes to its content and the details take the remaining width.
        var layout = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") };
        card.Child = layout;

        var imageBorder = new Border
        {
            Width = NpcImageSize,
            Height = NpcImageSize,
            CornerRadius = new CornerRadius(8),
            ClipToBounds = true,
            Margin = new Thickness(0, 0, 16, 0),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(imageBorder, 0);
        // The image box is hidden when Image is null, and the Auto column then shrinks so the
        // details move left.
        imageBorder.Bind(Visual.IsVisibleProperty, new Binding("Image") { Converter = ObjectConverters.IsNotNull });
        var image = new Image { Stretch = Stretch.Uniform };
        image.Bind(Image.SourceProperty, new Binding("Image"));
        RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);
        imageBorder.Child = image;
        layout.Children.Add(imageBorder);

        var details = new StackPanel { Spacing = 5 };
        Grid.SetColumn(details, 1);
        layout.Children.Add(details);

        // The name takes the free width while the badges sit at the right at their natural width.
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        details.Children.Add(header);

        var name = new TextBlock
        {
            FontSize = 15,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecTextBrush"),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(name, 0);
        name.Bind(TextBlock.TextProperty, new Binding("Name"));
        header.Children.Add(name);

        var badges = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        Grid.SetColumn(badges, 1);
        header.Children.Add(badges);

        // CreateBadge restyles the text it is given, so font settings set here would be
        // overwritten.
        var bossBadge = CreateBadge(new TextBlock { Text = "👑 Dungeon Boss" });
        bossBadge.Bind(Visual.IsVisibleProperty, new Binding("IsDungeonBoss"));
        ToolTip.SetTip(bossBadge, "Dungeon boss — exclusive drop");
        badges.Children.Add(bossBadge);

        var slayerBadge = CreateBadge(new TextBlock { Text = "🗡 Slayer XP" });
        slayerBadge.Bind(Visual.IsVisibleProperty, new Binding("IsSlayerMonster"));
        slayerBadge.Bind(ToolTip.TipProperty, new Binding("SlayerTooltip"));
        badges.Children.Add(slayerBadge);

        var levelText = new TextBlock();
        // The prefix is literal; only the level value is bound.
        AddLabeledValue(levelText, "CL ", "CombatLevel");
        badges.Children.Add(CreateBadge(levelText));

        var examine = new TextBlock
        {
            FontSize = 12,
            FontStyle = FontStyle.Italic,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap
        };
        examine.Bind(TextBlock.TextProperty, new Binding("Examine"));
        details.Children.Add(examine);

        var stats = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 14,
            Margin = new Thickness(0, 2, 0, 0)
        };
        details.Children.Add(stats);

        var hitpoints = new TextBlock { FontSize = 12, Foreground = ResourceBrush("SolretecLabelBrush") };
        // The returned value run gets its own brush so the number stands out from the
        // label-colored prefix.
        var hitpointsValue = AddLabeledValue(hitpoints, "HP ", "Hitpoints");
        hitpointsValue.Foreground = ResourceBrush("SolretecTextBrush");
        stats.Children.Add(hitpoints);

        var maxHit = new TextBlock { FontSize = 12, Foreground = ResourceBrush("SolretecLabelBrush") };
        maxHit.Bind(TextBlock.TextProperty, new Binding("MaxHitText"));
        stats.Children.Add(maxHit);

        var attackStyle = new TextBlock { FontSize = 12, Foreground = ResourceBrush("SolretecLabelBrush") };
        attackStyle.Bind(TextBlock.TextProperty, new Binding("AttackStyleText"));
        stats.Children.Add(attackStyle);

        // These tags use fixed ARGB colors instead of theme resources, so they keep the same color
        // under any theme.
        var slayerLevel = new TextBlock { FontSize = 12, Foreground = new ImmutableSolidColorBrush(0xFF8E44ADu) };
        slayerLevel.Bind(Visual.IsVisibleProperty, new Binding("IsSlayerMonster"));
        AddLabeledValue(slayerLevel, "Slayer ", "SlayerLevel");
        stats.Children.Add(slayerLevel);

        var poisons = new TextBlock { Text = "Poisons", FontSize = 12, Foreground = new ImmutableSolidColorBrush(0xFF27AE60u) };
        poisons.Bind(Visual.IsVisibleProperty, new Binding("IsPoisonous"));
        stats.Children.Add(poisons);

        var burns = new TextBlock { Text = "Burns", FontSize = 12, Foreground = new ImmutableSolidColorBrush(0xFFE67E22u) };
        burns.Bind(Visual.IsVisibleProperty, new Binding("CanBurn"));
        stats.Children.Add(burns);

        var bleeds = new TextBlock { Text = "Bleeds", FontSize = 12, Foreground = new ImmutableSolidColorBrush(0xFFC0392Bu) };
        bleeds.Bind(Visual.IsVisibleProperty, new Binding("CanBleed"));
        stats.Children.Add(bleeds);

        var immunities = new TextBlock
        {
            FontSize = 12,
            FontWeight = FontWeight.SemiBold,
            Foreground = new ImmutableSolidColorBrush(0xFF4A6FA5u)
        };
        // Hidden unless HasImmunities is true; the listed text comes from ImmunitiesText.
        immunities.Bind(Visual.IsVisibleProperty, new Binding("HasImmunities"));
        AddLabeledValue(immunities, "🛡 Immune: ", "ImmunitiesText");
        details.Children.Add(immunities);

        return button;
    }

    /// <summary>
    /// Overwrites the given TextBlock's font size, weight and foreground before wrapping it, so any
    /// values a caller set for these are replaced.
    /// </summary>
    private Border CreateBadge(TextBlock text)
    {
        text.FontSize = 12;
        text.FontWeight = FontWeight.SemiBold;
        text.Foreground = ResourceBrush("SolretecLabelBrush");

        return new Border
        {
            Background = ResourceBrush("SolretecBorderBrush"),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(8, 2),
            VerticalAlignment = VerticalAlignment.Center,
            Child = text
        };
    }

    /// <summary>
    /// Appends a literal label run, a space, and a run bound to path on the TextBlock's data
    /// context, then returns the bound run so callers can style it.
    /// </summary>
    private static Run AddLabeledValue(TextBlock text, string label, string path)
    {
        text.Inlines!.Add(new Run(label));
        text.Inlines.Add(" ");
        var value = new Run();
        value.Bind(Run.TextProperty, new Binding(path));
        text.Inlines.Add(value);
        return value;
    }

    /// <summary>
    /// Looks the key up through the control's resource scope; a missing key or a non-brush resource
    /// yields null, and the brush property is then set to null.
    /// </summary>
    private IBrush? ResourceBrush(string key) => this.FindResource(key) as IBrush;
}
