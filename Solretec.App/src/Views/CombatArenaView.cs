/*
 * Builds, in code, one clickable row for a consumable item. Each visual property binds by path
 * with no explicit source, so the row reads from whatever data context the button ends up with.
 * The outer button selects the item, while two small toggle buttons inside the row switch auto-eat
 * and auto-potion. A Panel stacks a six-column grid under a selection tint. Brushes and themes are
 * looked up from this view's resources when the row is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;

namespace Solretec.App.Views
{
    public partial class CombatArenaView : UserControl
    {
        /// <summary>
        /// Returns a new, unattached row on every call and keeps no state, so each item needs its
        /// own call.
        /// </summary>
        private Button BuildConsumableItem()
        {
            // The `as` casts yield null when a resource key resolves to nothing of the expected
            // type, leaving that brush unset rather than throwing.
            var itemButton = new Button
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                Background = this.FindResource("SolretecCardBrush") as IBrush,
                BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(6),
                Margin = new Thickness(0, 0, 0, 4),
                Cursor = new Cursor(StandardCursorType.Hand)
            };
            itemButton.Bind(Button.CommandProperty, new Binding("SelectCommand"));
            // The `!` prefix negates the bound value. Disabling the outer button also disables the
            // two toggle buttons nested inside it, so nothing in the row responds while busy.
            itemButton.Bind(InputElement.IsEnabledProperty, new Binding("!IsBusy"));
            itemButton.Bind(Visual.OpacityProperty, new Binding("ItemOpacity"));
            itemButton.Bind(ToolTip.TipProperty, new Binding("Tooltip"));

            // A Panel rather than the grid is the content so the overlay can cover the whole row;
            // it is added last and therefore draws on top.
            var root = new Panel();
            itemButton.Content = root;

            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto,Auto,Auto")
            };
            root.Children.Add(grid);

            // Round icon with an emoji fallback when no image is available
            var iconBorder = new Border
            {
                Width = 22,
                Height = 22,
                CornerRadius = new CornerRadius(11),
                Background = this.FindResource("SolretecIconBgBrush") as IBrush
            };
            Grid.SetColumn(iconBorder, 0);
            grid.Children.Add(iconBorder);

            // Image and fallback share one cell and are shown by two separate bindings, so only
            // one appears only while HasIcon and HasNoIcon stay opposite.
            var iconPanel = new Panel();
            iconBorder.Child = iconPanel;

            var iconImage = new Image
            {
                Stretch = Stretch.Uniform,
                Margin = new Thickness(3)
            };
            iconImage.Bind(Image.SourceProperty, new Binding("Icon"));
            iconImage.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
            // The image is scaled into 16 px (22 minus 3 on each side), where high-quality
            // interpolation keeps small bitmaps readable.
            RenderOptions.SetBitmapInterpolationMode(iconImage, BitmapInterpolationMode.HighQuality);
            iconPanel.Children.Add(iconImage);

            var fallbackIcon = new TextBlock
            {
                Text = "🧪",
                FontSize = 9,
                Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            fallbackIcon.Bind(Visual.IsVisibleProperty, new Binding("HasNoIcon"));
            iconPanel.Children.Add(fallbackIcon);

            var nameText = new TextBlock
            {
                FontSize = 10.5,
                Margin = new Thickness(6, 0, 6, 0),
                Foreground = this.FindResource("SolretecTextBrush") as IBrush,
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
            Grid.SetColumn(nameText, 1);
            grid.Children.Add(nameText);

            var quantityText = new TextBlock
            {
                FontSize = 10.5,
                FontWeight = FontWeight.Bold,
                Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 6, 0)
            };
            quantityText.Bind(TextBlock.TextProperty, new Binding("QuantityText"));
            Grid.SetColumn(quantityText, 2);
            grid.Children.Add(quantityText);

            // A fixed colour rather than a resource; the selection overlay uses the same green at
            // lower alpha.
            var effectText = new TextBlock
            {
                FontSize = 10.5,
                Foreground = Brush.Parse("#FF5E9B4C"),
                VerticalAlignment = VerticalAlignment.Center
            };
            effectText.Bind(TextBlock.TextProperty, new Binding("EffectText"));
            Grid.SetColumn(effectText, 3);
            grid.Children.Add(effectText);

            var autoEatStar = new Button
            {
                Theme = this.FindResource("AutoEatStarButtonTheme") as ControlTheme,
                Margin = new Thickness(6, 0, 0, 0),
                Content = new TextBlock
                {
                    Text = "★",
                    FontSize = 11,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                }
            };
            autoEatStar.Classes.Add("autoeat-star");
            // Adds or removes the "active" class as IsAutoEat changes, letting the theme restyle
            // the star without a separate property.
            autoEatStar.BindClass("active", new Binding("IsAutoEat"), null);
            // When hidden, the button takes no space, so its Auto column shrinks to nothing.
            autoEatStar.Bind(Visual.IsVisibleProperty, new Binding("CanAutoEat"));
            autoEatStar.Bind(Button.CommandProperty, new Binding("ToggleAutoEatCommand"));
            ToolTip.SetTip(autoEatStar, "Use for Auto-Eat");
            Grid.SetColumn(autoEatStar, 4);
            grid.Children.Add(autoEatStar);

            var autoPotionStar = new Button
            {
                Theme = this.FindResource("AutoPotionStarButtonTheme") as ControlTheme,
                Margin = new Thickness(4, 0, 0, 0),
                Content = new TextBlock
                {
                    Text = "⬥",
                    FontSize = 11,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                }
            };
            autoPotionStar.Classes.Add("autopotion-star");
            // Same class, visibility and command pattern as the auto-eat toggle, with its own
            // bound properties.
            autoPotionStar.BindClass("active", new Binding("IsAutoPotion"), null);
            autoPotionStar.Bind(Visual.IsVisibleProperty, new Binding("CanAutoPotion"));
            autoPotionStar.Bind(Button.CommandProperty, new Binding("ToggleAutoPotionCommand"));
            ToolTip.SetTip(autoPotionStar, "Use for Auto-Potion");
            Grid.SetColumn(autoPotionStar, 5);
            grid.Children.Add(autoPotionStar);

            // Tinted overlay marking the selected item
            var selectionOverlay = new Border
            {
                IsHitTestVisible = false,
                CornerRadius = new CornerRadius(6),
                Background = Brush.Parse("#4D5E9B4C")
            };
            selectionOverlay.Bind(Visual.IsVisibleProperty, new Binding("IsSelected"));
            root.Children.Add(selectionOverlay);

            // Bindings stay unresolved until the caller gives the button, or one of its ancestors,
            // a data context.
            return itemButton;
        }
    }
}
