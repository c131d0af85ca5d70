/*
 * Builds, in code, the control tree for one wiki entry card: a flat, clickable button wrapping a
 * rounded card whose four-column grid holds an optional icon, the name and cost stacked together,
 * a category badge and a tier badge. Each visible value is bound to a property of the card's data
 * context (Icon, Name, Cost, Category, Tier). Theme colours come from named resources through
 * BindResource, so they follow resource changes rather than being fixed at build time. Each call
 * to Build creates a fresh tree, so no controls are shared between cards.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;
namespace Solretec.App.Views;

public partial class WikiView : UserControl {
    private static class EntryCardTemplate {
        public static Control Build() {
            // The transparent brush and zero border and padding remove the button's own look, so
            // only the card is drawn; the 10-unit bottom margin spaces consecutive cards apart.
            Button button = new Button {
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
                BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0),
                Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
                Margin = new Thickness(0.0, 0.0, 0.0, 10.0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Cursor = new Cursor(StandardCursorType.Hand)
            };
            // The command lives on the view model of the enclosing WikiView, not on the card's own
            // data context (which is the entry), so the binding climbs to that view.
            button.Bind(Button.CommandProperty, new Binding("DataContext.OpenEntryCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
            // A path-less binding passes the whole data context, so the command receives the entry
            // object itself.
            button.Bind(Button.CommandParameterProperty, new Binding());

            Border card = new Border {
                BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0),
                CornerRadius = new CornerRadius(8.0, 8.0, 8.0, 8.0),
                Padding = new Thickness(16.0, 12.0, 16.0, 12.0)
            };
            button.Content = card;
            // Background and border come from theme resources rather than literal colours.
            BindResource(card, Border.BackgroundProperty, "SolretecPanelBrush");
            BindResource(card, Border.BorderBrushProperty, "SolretecBorderBrush");

            Grid grid = new Grid();
            card.Child = grid;
            // Column layout: Auto for the icon, Star so the text takes all remaining width, then
            // two Auto columns that shrink to the badges' content. Setting Capacity only
            // preallocates the list.
            ColumnDefinitions columnDefinitions = new ColumnDefinitions();
            columnDefinitions.Capacity = 4;
            columnDefinitions.Add(new ColumnDefinition(new GridLength(0.0, GridUnitType.Auto)));
            columnDefinitions.Add(new ColumnDefinition(new GridLength(1.0, GridUnitType.Star)));
            columnDefinitions.Add(new ColumnDefinition(new GridLength(0.0, GridUnitType.Auto)));
            columnDefinitions.Add(new ColumnDefinition(new GridLength(0.0, GridUnitType.Auto)));
            grid.ColumnDefinitions = columnDefinitions;

            Image image = new Image();
            grid.Children.Add(image);
            Grid.SetColumn(image, 0);
            image.Bind(Image.SourceProperty, new Binding("Icon"));
            image.Width = 28.0;
            image.Height = 28.0;
            image.Stretch = Stretch.Uniform;
            image.Margin = new Thickness(0.0, 0.0, 12.0, 0.0);
            // When Icon is null the image is hidden, so its Auto column collapses to zero and the
            // 28-unit width plus 12-unit margin leave no gap before the text.
            image.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
            // The bitmap is scaled into a 28 by 28 box with Uniform stretch, so high-quality
            // interpolation smooths the resize.
            RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);

            StackPanel stackPanel = new StackPanel();
            grid.Children.Add(stackPanel);
            Grid.SetColumn(stackPanel, 1);
            stackPanel.Spacing = 4.0;

            TextBlock titleText = new TextBlock();
            stackPanel.Children.Add(titleText);
            titleText.Bind(TextBlock.TextProperty, new Binding("Name"));
            titleText.FontSize = 15.0;
            titleText.FontWeight = FontWeight.SemiBold;
            BindResource(titleText, TextBlock.ForegroundProperty, "SolretecTextBrush");

            TextBlock costText = new TextBlock();
            stackPanel.Children.Add(costText);
            // StringFormat wraps the bound value, for example a Cost of 250 shows as "Cost: 250".
            costText.Bind(TextBlock.TextProperty, new Binding("Cost") { StringFormat = "Cost: {0}" });
            costText.FontSize = 12.0;
            BindResource(costText, TextBlock.ForegroundProperty, "SolretecLabelBrush");

            Border categoryBadge = new Border();
            grid.Children.Add(categoryBadge);
            Grid.SetColumn(categoryBadge, 2);
            BindResource(categoryBadge, Border.BackgroundProperty, "SolretecBorderBrush");
            categoryBadge.CornerRadius = new CornerRadius(4.0, 4.0, 4.0, 4.0);
            categoryBadge.Padding = new Thickness(8.0, 2.0, 8.0, 2.0);
            // The right margin separates this badge from the tier badge; the tier badge has none
            // because it sits in the last column.
            categoryBadge.Margin = new Thickness(0.0, 0.0, 8.0, 0.0);
            categoryBadge.VerticalAlignment = VerticalAlignment.Center;

            TextBlock categoryText = new TextBlock();
            categoryBadge.Child = categoryText;
            categoryText.Bind(TextBlock.TextProperty, new Binding("Category"));
            categoryText.FontSize = 12.0;
            categoryText.FontWeight = FontWeight.SemiBold;
            BindResource(categoryText, TextBlock.ForegroundProperty, "SolretecLabelBrush");

            Border tierBadge = new Border();
            grid.Children.Add(tierBadge);
            Grid.SetColumn(tierBadge, 3);
            BindResource(tierBadge, Border.BackgroundProperty, "SolretecAccentBrush");
            tierBadge.CornerRadius = new CornerRadius(4.0, 4.0, 4.0, 4.0);
            tierBadge.Padding = new Thickness(8.0, 2.0, 8.0, 2.0);
            tierBadge.VerticalAlignment = VerticalAlignment.Center;

            TextBlock tierText = new TextBlock();
            tierBadge.Child = tierText;
            tierText.Bind(TextBlock.TextProperty, new Binding("Tier"));
            tierText.FontSize = 12.0;
            tierText.FontWeight = FontWeight.SemiBold;
            // uint.MaxValue is 0xFFFFFFFF, opaque white, set directly instead of from a resource
            // so the tier text stays white on the accent background.
            tierText.Foreground = new ImmutableSolidColorBrush(uint.MaxValue);

            return button;
        }

        /// <summary>
        /// GetResourceObservable resolves the key from the control's place in the tree and emits
        /// again when that resource changes, so bound brushes update without rebuilding the card.
        /// </summary>
        private static void BindResource(Control target, AvaloniaProperty property, string key) {
            target.Bind(property, target.GetResourceObservable(key));
        }
    }
}
