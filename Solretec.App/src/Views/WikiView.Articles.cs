/*
 * Builds Wiki page trees entirely in code, each a StackPanel with margins of 40, 36, 40 and 60 and
 * zero spacing, whose children space themselves with bottom margins. One builder shows a title
 * with mechanics blocks and XP key-number sections. Two show a title with paragraphs, followed by
 * hunting areas or by spells, and one shows a single spell entry with icon, level, description,
 * damage multiplier and rune cost. Values bind by path to each tree's DataContext, except the back
 * buttons, which read the enclosing WikiView's DataContext. Instance builders fetch brushes once
 * through FindBrush, while the static builder binds them through resource observables.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

// Members moved here from pieces left out of the build (each of those repeats the constructor or a helper
// that the built set already has): the article and spell builders.
public partial class WikiView : UserControl
{
    // From WikiView.ConstructorAndFindBrush.cs.
    /// <summary>
    /// Builds the whole page in code: back link, title, mechanics list, divider, heading and XP
    /// sections, top to bottom in that order.
    /// </summary>
    private Control BuildPageContent()
    {
        // The page is framed by 40 units left and right, 36 at the top and 60 at the bottom.
        // Spacing is 0 because each child carries its own bottom margin.
        var panel = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60)
        };

        // The brush is read once while building and assigned as a plain value, so it does not
        // follow a later change of the resource, unlike the resource observables in BuildArticle.
        var backText = new TextBlock
        {
            FontSize = 13,
            Foreground = FindBrush("SolretecLabelBrush")
        };
        // The binding reaches past this control's own DataContext to the enclosing WikiView, so the
        // back label and command come from that view's view model rather than the page item.
        backText.Bind(TextBlock.TextProperty, new Binding("DataContext.BackLabel") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });

        // With no background, border or padding and a hand cursor, the button looks like a text
        // link, and its bottom margin of 20 separates it from the title.
        var backButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 20),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            Content = backText
        };
        // The command comes from the same WikiView ancestor as the label, so clicking runs the
        // page view model's BackCommand rather than a command on the page item.
        backButton.Bind(Button.CommandProperty, new Binding("DataContext.BackCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
        panel.Children.Add(backButton);

        var title = new TextBlock
        {
            FontSize = 28,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecAccentBrush"),
            Margin = new Thickness(0, 0, 0, 16)
        };
        // Title, MechanicsBlocks and KeyNumberSections are read from this tree's own DataContext.
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        panel.Children.Add(title);

        // Each block is drawn by BuildMechanicsBlock, which shows it either as prose or as a
        // formula box.
        var mechanics = new ItemsControl
        {
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<WikiMechanicsBlockViewModel>((_, _) => BuildMechanicsBlock())
        };
        mechanics.Bind(ItemsControl.ItemsSourceProperty, new Binding("MechanicsBlocks"));
        panel.Children.Add(mechanics);

        panel.Children.Add(new Border
        {
            Height = 1,
            Background = FindBrush("SolretecBorderBrush"),
            Margin = new Thickness(0, 0, 0, 20)
        });

        // The heading text is fixed, and its small size, semi-bold weight and letter spacing mark
        // it as a section label.
        panel.Children.Add(new TextBlock
        {
            Text = "XP TABLE",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Foreground = FindBrush("SolretecLabelBrush"),
            Margin = new Thickness(0, 0, 0, 12)
        });

        // This list has no margin because it is the last child, so the panel's bottom margin of 60
        // ends the page.
        var keyNumbers = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiKeyNumberSectionViewModel>((_, _) => BuildKeyNumberSection())
        };
        keyNumbers.Bind(ItemsControl.ItemsSourceProperty, new Binding("KeyNumberSections"));
        panel.Children.Add(keyNumbers);

        return panel;
    }

    /// <summary>
    /// Prose and formula are overlaid in one Panel and both bind Text. IsFormula shows the boxed
    /// monospace formula and !IsFormula the italic prose, so a single block type covers both forms.
    /// </summary>
    private Control BuildMechanicsBlock()
    {
        var panel = new Panel
        {
            Margin = new Thickness(0, 0, 0, 12)
        };

        var prose = new TextBlock
        {
            FontSize = 14,
            FontStyle = FontStyle.Italic,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            LineHeight = 22
        };
        prose.Bind(TextBlock.TextProperty, new Binding("Text"));
        prose.Bind(Visual.IsVisibleProperty, new Binding("!IsFormula"));
        panel.Children.Add(prose);

        // The family string is a fallback list: the first of these fonts found on the machine is
        // used, ending in the generic monospace family.
        var formulaText = new TextBlock
        {
            FontFamily = new FontFamily("Cascadia Code,Consolas,Menlo,monospace"),
            FontSize = 13.5,
            Foreground = FindBrush("SolretecAccentBrush"),
            TextWrapping = TextWrapping.Wrap
        };
        formulaText.Bind(TextBlock.TextProperty, new Binding("Text"));

        // The formula is set apart from prose by a framed, tinted box with padding of 14 by 10.
        var formula = new Border
        {
            Background = FindBrush("SolretecIconBgBrush"),
            BorderBrush = FindBrush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(14, 10, 14, 10),
            Child = formulaText
        };
        formula.Bind(Visual.IsVisibleProperty, new Binding("IsFormula"));
        panel.Children.Add(formula);

        return panel;
    }

    // From WikiView.ParagraphAndFindBrush.cs.
    /// <summary>
    /// Spacing is zero because every child sets its own bottom margin to space the sections.
    /// </summary>
    private Control BuildArticlePanel()
    {
        var panel = new StackPanel
        {
            Spacing = 0.0,
            Margin = new Thickness(40.0, 36.0, 40.0, 60.0)
        };

        // This uses the same frame and title styling as BuildPageContent but has no back button.
        // It runs title, paragraphs, divider, area label, then hunting areas.
        var title = new TextBlock
        {
            FontSize = 28.0,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecAccentBrush"),
            Margin = new Thickness(0.0, 0.0, 0.0, 16.0)
        };
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        panel.Children.Add(title);

        // Each string in Paragraphs becomes one BuildParagraph control, and since the item type is
        // string the paragraphs carry plain text.
        var paragraphs = new ItemsControl
        {
            Margin = new Thickness(0.0, 0.0, 0.0, 24.0),
            ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildParagraph())
        };
        paragraphs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Paragraphs"));
        panel.Children.Add(paragraphs);

        var divider = new Border
        {
            Height = 1.0,
            Background = FindBrush("SolretecBorderBrush"),
            Margin = new Thickness(0.0, 0.0, 0.0, 20.0)
        };
        panel.Children.Add(divider);

        // A fixed heading sits above the hunting-area rows that follow.
        var areasLabel = new TextBlock
        {
            Text = "CONTRACT TARGETS BY AREA",
            FontSize = 10.0,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1.0,
            Foreground = FindBrush("SolretecLabelBrush"),
            Margin = new Thickness(0.0, 0.0, 0.0, 12.0)
        };
        panel.Children.Add(areasLabel);

        // Each WikiHuntingAreaRowViewModel in HuntingAreas is drawn by BuildHuntingAreaRow.
        var huntingAreas = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiHuntingAreaRowViewModel>((_, _) => BuildHuntingAreaRow())
        };
        huntingAreas.Bind(ItemsControl.ItemsSourceProperty, new Binding("HuntingAreas"));
        panel.Children.Add(huntingAreas);

        return panel;
    }

    // From WikiView.ConstructorAndParagraph.cs.
    private static Control BuildArticle()
    {
        // The method is static, so it cannot call the instance FindBrush, and each brush is
        // instead bound through GetResourceObservable on its own control.
        var panel = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60),
        };

        var title = new TextBlock
        {
            FontSize = 28,
            FontWeight = FontWeight.Bold,
            Margin = new Thickness(0, 0, 0, 16),
        };
        title.Bind(TextBlock.TextProperty, new Binding("Title"));
        // The observable resolves the key from the title's place in the tree, so the brush is
        // filled in once the title is attached where SolretecAccentBrush can be found, and it
        // changes if that resource changes.
        title.Bind(TextBlock.ForegroundProperty, title.GetResourceObservable("SolretecAccentBrush"));
        panel.Children.Add(title);

        var paragraphs = new ItemsControl
        {
            Margin = new Thickness(0, 0, 0, 24),
            ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildParagraph()),
        };
        paragraphs.Bind(ItemsControl.ItemsSourceProperty, new Binding("Paragraphs"));
        panel.Children.Add(paragraphs);

        var divider = new Border
        {
            Height = 1,
            Margin = new Thickness(0, 0, 0, 20),
        };
        // The divider's background is bound the same way, so the line takes its colour from
        // whatever SolretecBorderBrush the divider finds in its tree.
        divider.Bind(Border.BackgroundProperty, divider.GetResourceObservable("SolretecBorderBrush"));
        panel.Children.Add(divider);

        var spellsHeader = new TextBlock
        {
            Text = "SPELLS",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Margin = new Thickness(0, 0, 0, 12),
        };
        spellsHeader.Bind(TextBlock.ForegroundProperty, spellsHeader.GetResourceObservable("SolretecLabelBrush"));
        panel.Children.Add(spellsHeader);

        // Each WikiSpellViewModel in Spells is drawn by BuildSpellItem. Because this static method
        // calls BuildParagraph and BuildSpellItem, both of those must be static as well.
        var spells = new ItemsControl
        {
            ItemTemplate = new FuncDataTemplate<WikiSpellViewModel>((_, _) => BuildSpellItem()),
        };
        spells.Bind(ItemsControl.ItemsSourceProperty, new Binding("Spells"));
        panel.Children.Add(spells);

        return panel;
    }

    // From WikiView.ConstructorAndTryFindBrush.cs.
    /// <summary>
    /// Builds the detail tree in code; every binding except the back button's is relative, so the
    /// tree shows whichever entry becomes its DataContext.
    /// </summary>
    private Control BuildEntryDetail()
    {
        var root = new StackPanel
        {
            Spacing = 0,
            Margin = new Thickness(40, 36, 40, 60),
        };

        // Back button, bound to the page's view model
        var backLabel = new TextBlock
        {
            FontSize = 13,
            Foreground = FindBrush("SolretecLabelBrush"),
        };
        // The label's own DataContext is the spell entry, so the back text is read from the
        // enclosing WikiView, whose DataContext is the page's view model; a plain "BackLabel"
        // path would resolve against the entry instead.
        backLabel.Bind(TextBlock.TextProperty, new Binding("DataContext.BackLabel") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });

        // This is the same link-style back button as in BuildPageContent, with its command taken
        // from the WikiView ancestor.
        var backButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            Margin = new Thickness(0, 0, 0, 20),
            Content = backLabel,
        };
        backButton.Bind(Button.CommandProperty, new Binding("DataContext.BackCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
        root.Children.Add(backButton);

        // Header: icon, name, magic level, description
        var header = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            Spacing = 10,
            Margin = new Thickness(0, 0, 0, 28),
        };

        // An icon of 164 inside a 200 frame with a border of 2 on each side leaves 196 inside, so
        // the centred icon has (196 − 164) / 2 = 16 units of space on every side.
        var icon = new Image
        {
            Width = 164,
            Height = 164,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Stretch = Stretch.Uniform,
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        // High-quality interpolation smooths the bitmap when Uniform stretch scales it to fit 164
        // by 164.
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);

        header.Children.Add(new Border
        {
            Width = 200,
            Height = 200,
            Background = FindBrush("SolretecIconBgBrush"),
            BorderBrush = FindBrush("SolretecAccentBrush"),
            BorderThickness = new Thickness(2),
            CornerRadius = new CornerRadius(20),
            HorizontalAlignment = HorizontalAlignment.Center,
            Child = icon,
        });

        // The heading binds Name here, where the article builders bind Title.
        var title = new TextBlock
        {
            FontSize = 30,
            FontWeight = FontWeight.Bold,
            Foreground = FindBrush("SolretecAccentBrush"),
            HorizontalAlignment = HorizontalAlignment.Center,
            TextAlignment = TextAlignment.Center,
        };
        title.Bind(TextBlock.TextProperty, new Binding("Name"));
        header.Children.Add(title);

        var magicText = new TextBlock
        {
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = FindBrush("SolretecLabelBrush"),
        };
        // StringFormat puts the level into the text, so a MagicLevel of 40 shows as "Magic 40".
        magicText.Bind(TextBlock.TextProperty, new Binding("MagicLevel") { StringFormat = "Magic {0}" });

        // The level sits in a small pill filled with the border brush.
        header.Children.Add(new Border
        {
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10, 4, 10, 4),
            HorizontalAlignment = HorizontalAlignment.Center,
            Background = FindBrush("SolretecBorderBrush"),
            Child = magicText,
        });

        // A MaxWidth of 500 makes long descriptions wrap into a centred column instead of spanning
        // the full page width.
        var description = new TextBlock
        {
            FontStyle = FontStyle.Italic,
            FontSize = 14,
            Foreground = FindBrush("SolretecTextMutedBrush"),
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center,
            MaxWidth = 500,
        };
        description.Bind(TextBlock.TextProperty, new Binding("Description"));
        header.Children.Add(description);

        root.Children.Add(header);

        // Separator
        root.Children.Add(new Border
        {
            Height = 1,
            Background = FindBrush("SolretecBorderBrush"),
            Margin = new Thickness(0, 0, 0, 20),
        });

        // Damage multiplier
        var damageRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            Margin = new Thickness(0, 0, 0, 16),
        };
        // The label is fixed text, and only the value beside it is bound.
        damageRow.Children.Add(new TextBlock
        {
            Text = "Damage Multiplier:",
            FontSize = 13,
            Foreground = FindBrush("SolretecLabelBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        });

        var damageValue = new TextBlock
        {
            FontSize = 13,
            FontWeight = FontWeight.SemiBold,
            Foreground = FindBrush("SolretecAccentBrush"),
            VerticalAlignment = VerticalAlignment.Center,
        };
        // No StringFormat is set, so the multiplier shows as the bound value converts to text.
        damageValue.Bind(TextBlock.TextProperty, new Binding("DamageMultiplier"));
        damageRow.Children.Add(damageValue);
        root.Children.Add(damageRow);

        // Rune cost
        var runeCost = new StackPanel
        {
            Spacing = 4,
            Margin = new Thickness(0, 0, 0, 20),
        };
        runeCost.Children.Add(new TextBlock
        {
            Text = "RUNE COST",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Foreground = FindBrush("SolretecLabelBrush"),
        });

        // Ingredients are laid out in the panel from BuildIngredientsPanel, with one
        // BuildIngredientItem per IngredientViewModel.
        var ingredients = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel?>(BuildIngredientsPanel),
            ItemTemplate = new FuncDataTemplate<IngredientViewModel>((_, _) => BuildIngredientItem()),
        };
        ingredients.Bind(ItemsControl.ItemsSourceProperty, new Binding("Ingredients"));
        runeCost.Children.Add(ingredients);
        root.Children.Add(runeCost);

        return root;
    }
}
