/*
 * Builds, in code, the visual for one loadout entry and the horizontal panel that holds such
 * entries. Every shown value comes from bindings with bare paths, so each row reads its icon,
 * name, star state and toggle commands from whatever DataContext it is given. Brushes and button
 * themes are looked up by resource key through observables, so they follow resource changes after
 * the row is built. BuildStarButton serves both star columns, differing only in the keys and paths
 * passed in.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    // Loadout row: round icon (image, or a fallback glyph), name, then the auto-eat and auto-potion stars.
    private static Control BuildLoadoutRow()
    {
        // Icon and both stars size to their content and the name takes the remaining width, which
        // is why the name trims with an ellipsis instead of pushing the stars aside.
        var row = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto")
        };

        var iconImage = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(3)
        };
        iconImage.Bind(Image.SourceProperty, new Binding("IconBitmap"));
        // The image and the fallback glyph share one Panel cell, so their two visibility flags
        // decide which one shows; if both were true they would overlap.
        iconImage.Bind(Visual.IsVisibleProperty, new Binding("HasIconBitmap"));
        RenderOptions.SetBitmapInterpolationMode(iconImage, BitmapInterpolationMode.HighQuality);

        var fallbackIcon = new TextBlock
        {
            Text = "🧪",
            FontSize = 9,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        fallbackIcon.Bind(Visual.IsVisibleProperty, new Binding("ShowFallbackIcon"));
        fallbackIcon.Bind(TextBlock.ForegroundProperty, fallbackIcon.GetResourceObservable("SolretecLabelBrush"));

        var iconPanel = new Panel();
        iconPanel.Children.Add(iconImage);
        iconPanel.Children.Add(fallbackIcon);

        // Equal width and height of 20 with a corner radius of half that, 10, make the background
        // a circle.
        var iconBorder = new Border
        {
            Width = 20,
            Height = 20,
            CornerRadius = new CornerRadius(10),
            Child = iconPanel
        };
        Grid.SetColumn(iconBorder, 0);
        iconBorder.Bind(Border.BackgroundProperty, iconBorder.GetResourceObservable("SolretecIconBgBrush"));
        row.Children.Add(iconBorder);

        var nameText = new TextBlock
        {
            FontSize = 10.5,
            Margin = new Thickness(6, 0, 6, 0),
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        Grid.SetColumn(nameText, 1);
        nameText.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
        nameText.Bind(TextBlock.ForegroundProperty, nameText.GetResourceObservable("SolretecTextBrush"));
        row.Children.Add(nameText);

        // Each star shows only while its Can flag is true, so a row may show neither, one or both
        // stars; a hidden star leaves its Auto column at zero width.
        var autoEatButton = BuildStarButton("LoadoutAutoEatStarButtonTheme", "autoeat", "★",
            "CanAutoEat", "IsAutoEatStarred", "ToggleAutoEatCommand");
        Grid.SetColumn(autoEatButton, 2);
        row.Children.Add(autoEatButton);

        var autoPotionButton = BuildStarButton("LoadoutAutoPotionStarButtonTheme", "autopotion", "⬥",
            "CanAutoPotion", "IsAutoPotionStarred", "ToggleAutoPotionCommand");
        Grid.SetColumn(autoPotionButton, 3);
        row.Children.Add(autoPotionButton);

        return row;
    }

    private static Button BuildStarButton(string themeKey, string kindClass, string glyph,
        string visiblePath, string activePath, string commandPath)
    {
        var button = new Button
        {
            Margin = new Thickness(4, 0, 0, 0),
            Content = new TextBlock
            {
                Text = glyph,
                FontSize = 11,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            }
        };
        // Taking the theme from a resource observable lets each star kind be styled separately and
        // picks up the theme if the resource appears or changes later.
        button.Bind(StyledElement.ThemeProperty, button.GetResourceObservable(themeKey));
        button.Bind(Visual.IsVisibleProperty, new Binding(visiblePath));
        button.Classes.Add("loadout-star");
        button.Classes.Add(kindClass);
        // The active class follows the bound starred flag, added when true and removed when false,
        // while loadout-star and the kind class stay fixed.
        button.BindClass("active", new Binding(activePath), null!);
        button.Bind(Button.CommandProperty, new Binding(commandPath));
        return button;
    }

    // Panel that lays loadout rows out side by side.
    private static Panel BuildLoadoutRowPanel()
        => new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8
        };
}
