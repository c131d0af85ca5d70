using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView() => InitializeComponent();

    /// <summary>
    /// Returns null when the key is missing or the resource is not a brush, leaving the property
    /// unset rather than throwing.
    /// </summary>
    private IBrush? FindBrush(string key)
    {
        // Looks in this control's resource scope first, then the application's; the outer lookup
        // reuses the same out variable, so a miss in both leaves value unset and the method
        // returns null.
        if (this.TryFindResource(key, out var value) || Application.Current?.TryFindResource(key, out value) == true)
            return value as IBrush;
        return null;
    }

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
        // element named WikiRoot, whose DataContext is the page's view model; a plain "BackLabel"
        // path would resolve against the entry instead.
        backLabel.Bind(TextBlock.TextProperty, new Binding("DataContext.BackLabel") { ElementName = "WikiRoot" });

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
        // Same reason as the label: the command lives on the page's view model, not on the entry,
        // so the binding goes through WikiRoot by name.
        backButton.Bind(Button.CommandProperty, new Binding("DataContext.BackCommand") { ElementName = "WikiRoot" });
        root.Children.Add(backButton);

        // Header: icon, name, magic level, description
        var header = new StackPanel
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            Spacing = 10,
            Margin = new Thickness(0, 0, 0, 28),
        };

        // The 164 pixel image sits inside a 200 pixel bordered box, leaving an 18 pixel margin on
        // each side; Uniform keeps the aspect ratio when the source is not square.
        var icon = new Image
        {
            Width = 164,
            Height = 164,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Stretch = Stretch.Uniform,
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        // High quality interpolation keeps small icons from looking blocky when scaled up to 164
        // pixels.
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
        // StringFormat only prefixes the value, so a magic level of 5 shows as "Magic 5".
        magicText.Bind(TextBlock.TextProperty, new Binding("MagicLevel") { StringFormat = "Magic {0}" });

        header.Children.Add(new Border
        {
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10, 4, 10, 4),
            HorizontalAlignment = HorizontalAlignment.Center,
            Background = FindBrush("SolretecBorderBrush"),
            Child = magicText,
        });

        // MaxWidth makes long descriptions wrap at 500 pixels instead of stretching across the
        // page.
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
