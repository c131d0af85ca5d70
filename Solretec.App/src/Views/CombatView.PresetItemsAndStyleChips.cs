/*
 * Builds the combat view's auto-eat item rows, style chips and their container panels in code
 * instead of markup. Every displayed value and command comes from a binding by property name, so
 * each control shows whatever object becomes its DataContext. Colours and themes are looked up as
 * resources on this view; when a lookup fails, the `as` cast yields null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    private Control BuildAutoEatStyleRow()
    {
        // Icon and star columns size to their content while the name column takes the remaining
        // width, so a long name is trimmed rather than pushing the star off the row.
        var row = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto") };

        var iconImage = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(3),
        };
        iconImage.Bind(Image.SourceProperty, new Binding("Icon"));
        // The image and the placeholder sit in one Panel cell. HasIcon and HasNoIcon pick which
        // one shows, and both flags come from the data.
        iconImage.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        RenderOptions.SetBitmapInterpolationMode(iconImage, BitmapInterpolationMode.HighQuality);

        var iconPlaceholder = new TextBlock
        {
            Text = "❔",
            FontSize = 9,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        iconPlaceholder.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));

        var iconPanel = new Panel();
        iconPanel.Children.Add(iconImage);
        iconPanel.Children.Add(iconPlaceholder);

        // A corner radius of half the 20-pixel size turns the square border into a circle.
        var iconBorder = new Border
        {
            Width = 20,
            Height = 20,
            CornerRadius = new CornerRadius(10),
            Background = this.FindResource("SolretecIconBgBrush") as IBrush,
            Child = iconPanel,
        };
        Grid.SetColumn(iconBorder, 0);
        row.Children.Add(iconBorder);

        var nameText = new TextBlock
        {
            FontSize = 10.5,
            Margin = new Thickness(6, 0, 6, 0),
            Foreground = this.FindResource("SolretecTextBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
        };
        nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
        Grid.SetColumn(nameText, 1);
        row.Children.Add(nameText);

        var starButton = new Button
        {
            Theme = this.FindResource("LoadoutAutoEatStarButtonTheme") as ControlTheme,
            Margin = new Thickness(6, 0, 0, 0),
            Content = new TextBlock
            {
                Text = "★",
                FontSize = 11,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };
        starButton.Classes.Add("loadout-star");
        starButton.Classes.Add("autoeat");
        // The "active" class follows IsFavorite, letting the button theme restyle the star without
        // changing its content.
        starButton.BindClass("active", new Binding("IsFavorite"), null);
        // When CanFavorite is false the hidden star takes no layout space, so the Auto column
        // shrinks to zero.
        starButton.Bind(Visual.IsVisibleProperty, new Binding("CanFavorite"));
        starButton.Bind(Button.CommandProperty, new Binding("ToggleFavoriteCommand"));
        Grid.SetColumn(starButton, 2);
        row.Children.Add(starButton);

        return row;
    }

    private static Panel BuildStyleChipsPanel()
    {
        // Chips flow left to right and wrap onto a new line when the width runs out.
        return new WrapPanel();
    }

    private Control BuildStyleChip()
    {
        var chip = new Button
        {
            Theme = this.FindResource("StyleChipButtonTheme") as ControlTheme,
        };
        chip.Bind(ContentControl.ContentProperty, new Binding("Label"));
        chip.Bind(Button.CommandProperty, new Binding("SelectCommand"));
        // Mirrors the star button: the "active" class tracks IsSelected.
        chip.BindClass("active", new Binding("IsSelected"), null);
        return chip;
    }

    private static Panel BuildResultsPanel()
    {
        // Results stack vertically with a 3-pixel gap.
        return new StackPanel { Spacing = 3 };
    }
}
