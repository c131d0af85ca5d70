/*
 * Builds a two-column row for a detail list, pairing a muted label on the left with a bold
 * accent-coloured value on the right, both text-bound to the current data context's Label and
 * Value properties.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace Solretec.App.Views;

public partial class GearView : UserControl
{
    private static class DetailRowTemplate
    {
        /// <summary>
        /// The service provider lets the static resource lookups find the two brushes at build
        /// time.
        /// </summary>
        public static object Build(IServiceProvider serviceProvider)
        {
            Grid grid = new Grid();
            // The star column takes all leftover width, so the auto-sized value column stays at
            // the right edge.
            grid.ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(1.0, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.0, GridUnitType.Auto))
            };

            TextBlock labelText = new TextBlock();
            grid.Children.Add(labelText);
            Grid.SetColumn(labelText, 0);
            labelText.Bind(TextBlock.TextProperty, new Binding("Label"));
            labelText.FontSize = 11.5;
            labelText.SetValue(TextBlock.ForegroundProperty,
                new StaticResourceExtension("SolretecTextMutedBrush").ProvideValue(serviceProvider));

            TextBlock valueText = new TextBlock();
            grid.Children.Add(valueText);
            Grid.SetColumn(valueText, 1);
            valueText.Bind(TextBlock.TextProperty, new Binding("Value"));
            valueText.FontSize = 11.5;
            valueText.FontWeight = FontWeight.SemiBold;
            valueText.SetValue(TextBlock.ForegroundProperty,
                new StaticResourceExtension("SolretecAccentBrush").ProvideValue(serviceProvider));

            // Returns the grid as the row's root control.
            return grid;
        }
    }
}
