/*
 * Builds, in code, the visual for one wiki search hit bound to an item with HasUrl, Icon and
 * Title. The grid holds two overlapping rows, and bindings on HasUrl show only one: plain text, or
 * a flat button that runs OpenWikiCommand from the element named WikiRoot with the hit as its
 * parameter.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        // BuildWikiHitItem reads this view's name scope and resources, so it relies on this load
        // having run.
        AvaloniaXamlLoader.Load(this);
    }

    private Control BuildWikiHitItem()
    {
        // Both rows sit in the grid's single cell; HasUrl, once direct and once negated, keeps one
        // of them visible.
        var root = new Grid { Margin = new Thickness(0, 2, 0, 2) };

        // Result without a link: icon and title as plain text.
        var plainRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
        plainRow.Bind(Visual.IsVisibleProperty, new Binding("HasUrl") { Converter = BoolConverters.Not });

        var plainIcon = new Image { Width = 28, Height = 28, Stretch = Stretch.Uniform };
        plainIcon.Bind(Image.SourceProperty, new Binding("Icon"));
        // With no icon the image is hidden and the row shows the title alone.
        plainIcon.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
        // The bitmap is scaled into 28 by 28 keeping its aspect ratio, so high-quality
        // interpolation smooths the downscale.
        RenderOptions.SetBitmapInterpolationMode(plainIcon, BitmapInterpolationMode.HighQuality);
        plainRow.Children.Add(plainIcon);

        var plainTitle = new TextBlock { FontSize = 14, VerticalAlignment = VerticalAlignment.Center };
        plainTitle.Bind(TextBlock.TextProperty, new Binding("Title"));
        // The as cast leaves Foreground null if the key is missing or is not a brush.
        plainTitle.Foreground = this.FindResource("SolretecTextBrush") as IBrush;
        plainRow.Children.Add(plainTitle);

        root.Children.Add(plainRow);

        // Result with a link: the same row as a flat button.
        var linkButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Cursor = new Cursor(StandardCursorType.Hand)
        };
        linkButton.Bind(Visual.IsVisibleProperty, new Binding("HasUrl"));
        // The command lives on the DataContext of WikiRoot, not on the hit; the name scope is
        // passed explicitly because this control is built in code.
        linkButton.Bind(Button.CommandProperty, new Binding("DataContext.OpenWikiCommand")
        {
            ElementName = "WikiRoot",
            NameScope = new WeakReference<INameScope?>(NameScope.GetNameScope(this))
        });
        // An empty path passes the hit itself as the command parameter.
        linkButton.Bind(Button.CommandParameterProperty, new Binding());

        var linkRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };

        var linkIcon = new Image { Width = 28, Height = 28, Stretch = Stretch.Uniform };
        linkIcon.Bind(Image.SourceProperty, new Binding("Icon"));
        linkIcon.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
        RenderOptions.SetBitmapInterpolationMode(linkIcon, BitmapInterpolationMode.HighQuality);
        linkRow.Children.Add(linkIcon);

        var linkTitle = new TextBlock { FontSize = 14, VerticalAlignment = VerticalAlignment.Center };
        linkTitle.Bind(TextBlock.TextProperty, new Binding("Title"));
        linkTitle.Foreground = this.FindResource("SolretecAccentBrush") as IBrush;
        linkRow.Children.Add(linkTitle);

        linkButton.Content = linkRow;
        root.Children.Add(linkButton);

        return root;
    }
}
