/*
 * Supplies the Prayer page's builders: wrap panels with 12 units of side margin for both card
 * lists, and prayer toggle cards whose text, command, active class and opacity are bound by path
 * to a PrayerToggleCardViewModel. A bone card comes from BuildPrayerCard without its view model
 * being passed in. PrayerSections finds a heading TextBlock by its text and scrolls a ScrollViewer
 * so that heading sits at the top.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>The Prayer page's card panels and cards (the bone card is PrayerView.BoneCard.cs's BuildPrayerCard).</summary>
public partial class PrayerView
{
    private static Panel CreatePrayerCardsPanel() => new WrapPanel { Margin = new Thickness(12, 0, 12, 0) };

    private static Panel CreateBoneCardsPanel() => new WrapPanel { Margin = new Thickness(12, 0, 12, 0) };

    /// <summary>
    /// The card argument is not used, so the returned button takes its values from its DataContext.
    /// </summary>
    private static Button CreateBoneCard(PrayerBoneCardViewModel card) => BuildPrayerCard();

    /// <summary>A prayer's toggle card: name, description, drain and requirement; the "active" class lights it.</summary>
    private static Button CreatePrayerCard(PrayerToggleCardViewModel card)
    {
        // A fixed width of 280 plus a right margin of 10 means cards in the WrapPanel step across
        // in 290-unit columns, with rows 10 apart.
        var button = new Button { Width = 280, Margin = new Thickness(0, 0, 10, 10), Classes = { "prayercard" } };
        BindResource(button, StyledElement.ThemeProperty, "CardButtonTheme");
        button.Bind(Button.CommandProperty, new Binding("ToggleCommand"));
        // The "active" class is added while IsActive is true and removed when it turns false.
        button.BindClass("active", new Binding("IsActive"), null!);
        // Locked cards are drawn at half opacity: an IsLocked of true gives 0.5, and false gives
        // 1.
        button.Bind(Visual.OpacityProperty, new Binding("IsLocked") { Converter = new Avalonia.Data.Converters.FuncValueConverter<bool, double>(locked => locked ? 0.5 : 1) });

        var stack = new StackPanel { Margin = new Thickness(14, 12, 14, 12), Spacing = 3 };
        button.Content = stack;

        var title = new TextBlock { FontSize = 14, FontWeight = FontWeight.SemiBold };
        title.Bind(TextBlock.TextProperty, new Binding("Name"));
        BindResource(title, TextBlock.ForegroundProperty, "SolretecTextBrush");
        stack.Children.Add(title);

        var description = new TextBlock { FontSize = 11, TextWrapping = TextWrapping.Wrap };
        description.Bind(TextBlock.TextProperty, new Binding("Description"));
        BindResource(description, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
        stack.Children.Add(description);

        var drain = new TextBlock { FontSize = 11, Margin = new Thickness(0, 4, 0, 0) };
        drain.Bind(TextBlock.TextProperty, new Binding("DrainText"));
        BindResource(drain, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        stack.Children.Add(drain);

        var requirement = new TextBlock { FontSize = 11, HorizontalAlignment = HorizontalAlignment.Left };
        requirement.Bind(TextBlock.TextProperty, new Binding("RequirementText"));
        // The requirement line shows only while the prayer is locked, drawn in WarningBrush.
        requirement.Bind(Visual.IsVisibleProperty, new Binding("IsLocked"));
        requirement.Foreground = WarningBrush;
        stack.Children.Add(requirement);

        return button;
    }
}

/// <summary>Finds a section of the Prayer page by its heading and scrolls it to the top.</summary>
internal static class PrayerSections
{
    /// <summary>
    /// Only direct TextBlock children are checked, matched on their text with case ignored. The
    /// first match wins, and null comes back when nothing matches.
    /// </summary>
    public static TextBlock? FindSection(StackPanel sections, string name) =>
        sections.Children.OfType<TextBlock>().FirstOrDefault(t => string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase));

    public static void ApplyScroll(ScrollViewer scroller, StackPanel sections, Control header)
    {
        // TranslatePoint yields null when the header and the sections panel share no visual tree,
        // and the offset is then left alone. Otherwise the header's Y within the panel becomes the
        // vertical offset and X is kept, so a heading 480 below the panel's top gives an offset Y
        // of 480.
        if (header.TranslatePoint(default, sections) is { } top)
            scroller.Offset = new Vector(scroller.Offset.X, top.Y);
    }
}
