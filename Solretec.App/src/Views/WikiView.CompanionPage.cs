/*
 * Builds a companion wiki page in code as a vertical stack: a title, italic paragraphs, then two
 * labelled lists separated by dividers. Text and list contents come from bindings resolved against
 * the inherited data context (Title, Paragraphs, TierRows, CompanionRows). Colors come through
 * BindResource, which follows named resources rather than fixed brushes. Each list builds one
 * control per item through a template factory.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    private static Control BuildCompanionPage()
    {
        // Spacing is zero because every child sets its own bottom margin to space the blocks.
        var page = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60)
        };

        var title = new TextBlock
        {
            FontSize = 28,
            FontWeight = FontWeight.Bold,
            Margin = new Thickness(0, 0, 0, 16)
        };
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        BindResource(title, TextBlock.ForegroundProperty, "SolretecAccentBrush");
        page.Children.Add(title);

        var paragraphs = new ItemsControl
        {
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildParagraph())
        };
        paragraphs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Paragraphs"));
        page.Children.Add(paragraphs);

        page.Children.Add(CreateDivider());
        page.Children.Add(CreateSectionLabel("TIER LADDER"));

        var tiers = new ItemsControl
        {
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<WikiCompanionTierRowViewModel>((_, _) => BuildTierRow())
        };
        tiers.Bind(ItemsControl.ItemsSourceProperty, new Binding("TierRows"));
        page.Children.Add(tiers);

        page.Children.Add(CreateDivider());
        page.Children.Add(CreateSectionLabel("COMPANIONS"));

        var companions = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiCompanionRowViewModel>((_, _) => BuildCompanionRow())
        };
        companions.Bind(ItemsControl.ItemsSourceProperty, new Binding("CompanionRows"));
        page.Children.Add(companions);

        return page;
    }

    private static Control BuildParagraph()
    {
        var paragraph = new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            TextWrapping = TextWrapping.Wrap,
            LineHeight = 22,
            Margin = new Thickness(0, 0, 0, 12)
        };
        // An empty-path binding displays the data context itself, which for a paragraph item is
        // the string.
        paragraph.Bind(TextBlock.TextProperty, new Binding());
        BindResource(paragraph, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
        return paragraph;
    }

    private static Border CreateDivider()
    {
        var divider = new Border
        {
            Height = 1,
            Margin = new Thickness(0, 0, 0, 20)
        };
        BindResource(divider, Border.BackgroundProperty, "SolretecBorderBrush");
        return divider;
    }

    private static TextBlock CreateSectionLabel(string text)
    {
        var label = new TextBlock
        {
            Text = text,
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Margin = new Thickness(0, 0, 0, 12)
        };
        BindResource(label, TextBlock.ForegroundProperty, "SolretecLabelBrush");
        return label;
    }

    private static void BindResource(Control control, AvaloniaProperty property, string key)
    {
        // The resource observable looks the key up from this control's place in the tree and
        // pushes the current value, then any later change, into the property.
        control.Bind(property, control.GetResourceObservable(key));
    }
}
