/*
 * Builds, in code, a fixed-width card button for one prayer entry, with every shown value bound to
 * the card's DataContext so the same layout serves any item. BuildPrayerCard fills a six-row grid
 * from top to bottom: an accent strip, a header with the name and optional muted lines, the owned
 * and XP stats, an icon area with a placeholder and a warning badge, a progress bar and the
 * time-left text. The small helpers keep text styling consistent. BindResource links brushes and
 * the theme to resource keys, which are looked up through the control's place in the tree.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Threading;

namespace Solretec.App.Views;

public partial class PrayerView : UserControl
{
    /// <summary>
    /// Immutable, so one static instance can be shared by every card; both the short owned value
    /// and the warning text use it.
    /// </summary>
    private static readonly IBrush WarningBrush = new ImmutableSolidColorBrush(0xFFFF8A80);

    /// <summary>
    /// Holds no state: each call returns a new, independent tree, and nothing resolves until the
    /// caller gives the card a DataContext and places it in a tree.
    /// </summary>
    private static Button BuildPrayerCard()
    {
        var card = new Button();
        // The theme is looked up by key, so it applies only once the card sits under resources
        // that define CardButtonTheme.
        BindResource(card, StyledElement.ThemeProperty, "CardButtonTheme");
        // All paths bind against the card's DataContext, which must expose SelectCommand,
        // AccentBrush and the other names used below.
        card.Bind(Button.CommandProperty, new Binding("SelectCommand"));
        card.Width = 280;

        // Row 0 is a fixed 3 pixels for the accent strip. Rows 1, 2, 4 and 5 size to their
        // content, and the star row 3 gives all remaining height to the icon area.
        var grid = new Grid
        {
            RowDefinitions = new RowDefinitions("3,Auto,Auto,*,Auto,Auto")
        };
        card.Content = grid;

        var accentStrip = new Border { Height = 3 };
        Grid.SetRow(accentStrip, 0);
        accentStrip.Bind(Border.BackgroundProperty, new Binding("AccentBrush"));
        grid.Children.Add(accentStrip);

        var header = new StackPanel
        {
            Margin = new Thickness(14, 12, 14, 8),
            Spacing = 3
        };
        Grid.SetRow(header, 1);
        grid.Children.Add(header);

        var title = new TextBlock
        {
            FontSize = 15,
            FontWeight = FontWeight.SemiBold
        };
        title.Bind(TextBlock.TextProperty, new Binding("Name"));
        BindResource(title, TextBlock.ForegroundProperty, "SolretecTextBrush");
        header.Children.Add(title);

        // Each line is hidden through its own boolean path, so an item with no description or
        // requirement leaves no empty text in the header.
        header.Children.Add(CreateMutedLine("Description", "HasDescription"));
        header.Children.Add(CreateMutedLine("Requirement", "HasRequirement"));

        var stats = new Grid
        {
            Margin = new Thickness(14, 0, 14, 10),
            ColumnDefinitions = new ColumnDefinitions("*,Auto")
        };
        Grid.SetRow(stats, 2);
        grid.Children.Add(stats);

        var ownedPanel = new StackPanel
        {
            VerticalAlignment = VerticalAlignment.Center,
            Spacing = 1
        };
        Grid.SetColumn(ownedPanel, 0);
        stats.Children.Add(ownedPanel);

        ownedPanel.Children.Add(CreateLabel("OWNED"));

        // Two blocks show the same OwnedText. HasEnough and its negation make exactly one of them
        // visible, so a shortfall switches to WarningBrush without a converter.
        var owned = CreateValue("OwnedText");
        owned.Bind(Visual.IsVisibleProperty, new Binding("HasEnough"));
        BindResource(owned, TextBlock.ForegroundProperty, "SolretecTextBrush");
        ownedPanel.Children.Add(owned);

        var ownedShort = CreateValue("OwnedText");
        // The leading "!" in the path negates the bound boolean.
        ownedShort.Bind(Visual.IsVisibleProperty, new Binding("!HasEnough"));
        ownedShort.Foreground = WarningBrush;
        ownedPanel.Children.Add(ownedShort);

        var xpPanel = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Right,
            Spacing = 1
        };
        Grid.SetColumn(xpPanel, 1);
        stats.Children.Add(xpPanel);

        var xpLabel = CreateLabel("XP");
        xpLabel.HorizontalAlignment = HorizontalAlignment.Right;
        xpPanel.Children.Add(xpLabel);

        var xp = CreateValue("Xp");
        BindResource(xp, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        xp.HorizontalAlignment = HorizontalAlignment.Right;
        xpPanel.Children.Add(xp);

        // Children of a plain Panel overlap in one cell, so the placeholder, icon and badge stack,
        // and the badge, added last, draws on top. MinHeight keeps the area from collapsing when
        // there is no icon.
        var iconArea = new Panel
        {
            MinHeight = 80,
            Margin = new Thickness(12, 0, 12, 8)
        };
        Grid.SetRow(iconArea, 3);
        grid.Children.Add(iconArea);

        var iconPlaceholder = new Border { CornerRadius = new CornerRadius(4) };
        BindResource(iconPlaceholder, Border.BackgroundProperty, "SolretecIconBgBrush");
        // Bound to the opposite of the icon's visibility, so exactly one of placeholder and image
        // shows.
        iconPlaceholder.Bind(Visual.IsVisibleProperty, new Binding("!HasIcon"));
        iconArea.Children.Add(iconPlaceholder);

        var icon = new Image
        {
            Stretch = Stretch.Uniform,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        icon.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        iconArea.Children.Add(icon);

        // IsHitTestVisible is off, so the badge itself takes no pointer hits.
        var warningBadge = new Border
        {
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Background = new ImmutableSolidColorBrush(0xEE3A1414),
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(10, 4, 10, 4)
        };
        warningBadge.Bind(Visual.IsVisibleProperty, new Binding("HasWarning"));

        var warningText = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = WarningBrush
        };
        warningText.Bind(TextBlock.TextProperty, new Binding("WarningText"));
        warningBadge.Child = warningText;
        iconArea.Children.Add(warningBadge);

        // The range is 0 to 1, so Progress is read as a fraction; for example, 0.25 fills a
        // quarter of the bar.
        var progress = new ProgressBar
        {
            Minimum = 0,
            Maximum = 1
        };
        Grid.SetRow(progress, 4);
        progress.Bind(RangeBase.ValueProperty, new Binding("Progress"));
        progress.Height = 5;
        progress.Margin = new Thickness(14, 0, 14, 12);
        progress.CornerRadius = new CornerRadius(2);
        BindResource(progress, TemplatedControl.ForegroundProperty, "SolretecAccentBrush");
        progress.Background = new ImmutableSolidColorBrush(0xFF2A2330);
        grid.Children.Add(progress);

        var timeLeft = new TextBlock
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(14, 0, 14, 8),
            FontSize = 11
        };
        Grid.SetRow(timeLeft, 5);
        // StringFormat wraps the bound value; for example, a value of "2h" shows "Total time left:
        // 2h".
        timeLeft.Bind(TextBlock.TextProperty, new Binding("TotalTimeLeft") { StringFormat = "Total time left: {0}" });
        BindResource(timeLeft, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
        grid.Children.Add(timeLeft);

        return card;
    }

    /// <summary>
    /// Binds text and visibility to the two given paths on the card's DataContext.
    /// </summary>
    private static TextBlock CreateMutedLine(string textPath, string visibilityPath)
    {
        var line = new TextBlock { FontSize = 11 };
        line.Bind(TextBlock.TextProperty, new Binding(textPath));
        line.Bind(Visual.IsVisibleProperty, new Binding(visibilityPath));
        BindResource(line, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
        return line;
    }

    /// <summary>
    /// The text is fixed rather than bound; only the brush comes from resources.
    /// </summary>
    private static TextBlock CreateLabel(string text)
    {
        var label = new TextBlock
        {
            Text = text,
            FontSize = 9,
            FontWeight = FontWeight.SemiBold
        };
        BindResource(label, TextBlock.ForegroundProperty, "SolretecLabelBrush");
        return label;
    }

    /// <summary>
    /// No foreground is set, so each caller picks its own: the theme text brush, WarningBrush or
    /// the accent brush.
    /// </summary>
    private static TextBlock CreateValue(string textPath)
    {
        var value = new TextBlock
        {
            FontSize = 15,
            FontWeight = FontWeight.SemiBold
        };
        value.Bind(TextBlock.TextProperty, new Binding(textPath));
        return value;
    }

    /// <summary>
    /// Binds to the resource observable instead of reading the value once, so the property follows
    /// the resource as the control is attached or as the resources change.
    /// </summary>
    private static void BindResource(Control control, AvaloniaProperty property, string key)
    {
        control.Bind(property, control.GetResourceObservable(key));
    }
}
