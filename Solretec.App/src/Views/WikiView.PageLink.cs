/*
 * Builds in code the controls for one wiki page link: a borderless, left-aligned button holding a
 * horizontal row of an optional icon, a title and a label with the breadcrumb followed by the page
 * type in parentheses. Each part binds to a property of the item that becomes the button's
 * DataContext. Clicking runs the enclosing WikiView's navigate command with that item.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
namespace Solretec.App.Views;
public partial class WikiView : UserControl
{
    private partial class PageBuilders
    {
        /// <summary>
        /// Each call returns a new, unattached button, so every item gets its own controls, and the
        /// bindings resolve once the button receives an item as DataContext.
        /// </summary>
        public static object BuildPageLink(global::System.IServiceProvider parent)
        {
            // Looks the key up under the application's current theme variant and returns null when
            // there is no application, the key is missing or the resource is not a brush.
            static IBrush? FindBrush(string key) =>
                Application.Current is { } app && app.TryGetResource(key, app.ActualThemeVariant, out var value)
                    ? value as IBrush
                    : null;

            var button = new Button();
            button.Background = new ImmutableSolidColorBrush(16777215U);
            button.BorderThickness = new Thickness(0D, 0D, 0D, 0D);
            button.Padding = new Thickness(0D, 3D, 0D, 3D);
            button.HorizontalAlignment = HorizontalAlignment.Left;
            button.Cursor = new Cursor(StandardCursorType.Hand);
            // The button's own DataContext is the page item, so the command is looked up on the
            // enclosing WikiView, and the item itself is passed as the parameter.
            button.Bind(Button.CommandProperty, new Binding("DataContext.NavigateCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
            // A Binding with no path passes the whole DataContext item rather than one of its
            // properties.
            button.Bind(Button.CommandParameterProperty, new Binding());

            var content = new StackPanel();
            button.Content = content;
            content.Orientation = Orientation.Horizontal;
            content.Spacing = 10D;

            var icon = new Image();
            content.Children.Add(icon);
            icon.Bind(Image.SourceProperty, new Binding("Icon"));
            icon.Width = 22D;
            icon.Height = 22D;
            icon.Stretch = Stretch.Uniform;
            // Hides the image when Icon is null, so no empty 22 by 22 slot is laid out before the
            // title.
            icon.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
            RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);

            var title = new TextBlock();
            content.Children.Add(title);
            title.Bind(TextBlock.TextProperty, new Binding("Title"));
            title.FontSize = 14D;
            // The brush is read once here, so a theme change after the button is built does not
            // update this foreground.
            title.Foreground = FindBrush("SolretecAccentBrush");
            title.VerticalAlignment = VerticalAlignment.Center;

            var label = new TextBlock();
            content.Children.Add(label);
            label.FontSize = 13D;
            label.VerticalAlignment = VerticalAlignment.Center;
            label.Foreground = FindBrush("SolretecLabelBrush");
            var inlines = label.Inlines!;

            // The parts join in order; with BreadcrumbLabel "Guides" and PageTypeLabel "Article"
            // the label reads "Guides  ( Article )".
            var breadcrumbRun = new Run();
            breadcrumbRun.Bind(Run.TextProperty, new Binding("BreadcrumbLabel"));
            inlines.Add(breadcrumbRun);
            inlines.Add(" ");
            inlines.Add(new Run { Text = " (" });
            inlines.Add(" ");

            var pageTypeRun = new Run();
            pageTypeRun.Bind(Run.TextProperty, new Binding("PageTypeLabel"));
            inlines.Add(pageTypeRun);
            inlines.Add(" ");
            inlines.Add(new Run { Text = ")" });

            return button;
        }
    }
}
