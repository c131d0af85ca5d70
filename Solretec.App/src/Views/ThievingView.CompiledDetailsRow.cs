/*
 * Builds a one-line details row in code. It is a three-column grid holding an icon, an item name
 * and two quantity texts, bound by name to ThievingIcon, ThievingItemName, ThievingHumanQty and
 * ThievingPhysicalQty on the inherited data context. Text colours come from brush resources looked
 * up from each text block, so they follow resource changes.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

/// <summary>
/// Compact row showing current thieving details: icon, item name, and quantities.
/// The icon is hidden when there is none; the item name is trimmed with an ellipsis.
/// </summary>
public partial class ThievingView : UserControl
{
    private partial class XamlClosure_43
    {
        /// <summary>
        /// The service provider argument is never read, and each call builds a new, independent
        /// tree.
        /// </summary>
        public static object Build_5(IServiceProvider e)
        {
            // The fixed 18 px column holds the 16 px icon. The star column takes the leftover
            // width, so a long name is trimmed. The Auto column sizes to the quantities, so they
            // are not cut off.
            var grid = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(18d, GridUnitType.Pixel)),
                    new ColumnDefinition(new GridLength(1d, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0d, GridUnitType.Auto))
                },
                Margin = new Thickness(0d, 1d, 0d, 1d)
            };

            var icon = new Image()
            {
                [Grid.ColumnProperty] = 0,
                [!Image.SourceProperty] = new Binding("ThievingIcon"),
                Width = 16d,
                Height = 16d,
                Stretch = Stretch.Uniform,
                VerticalAlignment = VerticalAlignment.Center,
                [!Visual.IsVisibleProperty] = new Binding("ThievingIcon")
                {
                    Converter = ObjectConverters.IsNotNull
                },
                [RenderOptions.BitmapInterpolationModeProperty] = BitmapInterpolationMode.HighQuality
            };
            grid.Children.Add(icon);

            var itemName = new TextBlock()
            {
                [Grid.ColumnProperty] = 1,
                [!TextBlock.TextProperty] = new Binding("ThievingItemName"),
                FontSize = 11d,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4d, 0d, 4d, 0d),
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            // The observable resolves SolretecTextBrush from the text block's position in the
            // tree, and updates the brush if that resource changes.
            itemName.Bind(TextBlock.ForegroundProperty, itemName.GetResourceObservable("SolretecTextBrush"));
            grid.Children.Add(itemName);

            // The 4 px spacing separates the two quantities.
            var valueContainer = new StackPanel()
            {
                [Grid.ColumnProperty] = 2,
                Orientation = Orientation.Horizontal,
                Spacing = 4d,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(valueContainer);

            var humanQty = new TextBlock()
            {
                [!TextBlock.TextProperty] = new Binding("ThievingHumanQty"),
                FontSize = 11d
            };
            humanQty.Bind(TextBlock.ForegroundProperty, humanQty.GetResourceObservable("SolretecTextMutedBrush"));
            valueContainer.Children.Add(humanQty);

            var physicalQty = new TextBlock()
            {
                [!TextBlock.TextProperty] = new Binding("ThievingPhysicalQty"),
                FontSize = 11d,
                FontWeight = FontWeight.SemiBold
            };
            // The SemiBold weight and accent brush set the physical quantity apart from the muted
            // human quantity before it.
            physicalQty.Bind(TextBlock.ForegroundProperty, physicalQty.GetResourceObservable("SolretecAccentBrush"));
            valueContainer.Children.Add(physicalQty);

            return grid;
        }
    }
}
