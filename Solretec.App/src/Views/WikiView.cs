/*
 * Builds, in code, the controls for a horizontal row of wiki entries and the template for each
 * entry. Each entry is a flat button showing an icon and a name, followed by a "+" marker that
 * appears when the entry has children. Every binding reads from the entry's data context, except
 * the command, which comes from the enclosing WikiView's data context. Clicking an entry passes
 * its Path to that command.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;

namespace Solretec.App.Views
{
    public partial class WikiView : UserControl
    {
        private partial class PageBuilders
        {
            public static object BuildEntriesPanel(IServiceProvider serviceProvider)
            {
                var panel = new StackPanel();
                // Template priority lets values set locally on this panel take precedence over
                // these defaults.
                panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
                panel.SetValue(StackPanel.SpacingProperty, 4d, BindingPriority.Template);
                return panel;
            }

            public static object BuildEntry(IServiceProvider serviceProvider)
            {
                var root = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 2d,
                    VerticalAlignment = VerticalAlignment.Center
                };

                var button = new Button
                {
                    Background = new ImmutableSolidColorBrush(16777215U),
                    BorderThickness = new Thickness(0d, 0d, 0d, 0d),
                    Padding = new Thickness(4d, 4d, 4d, 4d),
                    Cursor = new Cursor(StandardCursorType.Hand)
                };
                root.Children.Add(button);
                // The tooltip text comes from the entry's Tip.
                button.Bind(ToolTip.TipProperty, new Binding("Tip"));
                // The item itself has no command, so this borrows NavigateCommand from the enclosing
                // WikiView.
                button.Bind(Button.CommandProperty, new Binding("DataContext.NavigateCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
                // The entry's Path is the argument handed to NavigateCommand, so it decides where
                // a click leads.
                button.Bind(Button.CommandParameterProperty, new Binding("Path"));

                var content = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 6d,
                    VerticalAlignment = VerticalAlignment.Center
                };
                button.Content = content;

                var icon = new Image
                {
                    Width = 32d,
                    Height = 32d,
                    Stretch = Stretch.Uniform
                };
                icon.Bind(Image.SourceProperty, new Binding("Icon"));
                // Icons are scaled to fit 32x32 with Uniform stretch, and high-quality
                // interpolation keeps the resized bitmaps smooth.
                RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
                content.Children.Add(icon);

                var name = new TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 14d
                };
                name.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
                // A resource observable rather than a fixed brush, so the text colour updates if
                // SolretecTextBrush changes.
                name.Bind(TextBlock.ForegroundProperty, name.GetResourceObservable("SolretecTextBrush"));
                content.Children.Add(name);

                var childMarker = new TextBlock
                {
                    Text = "+",
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 14d,
                    Margin = new Thickness(2d, 0d, 2d, 0d)
                };
                // The marker is shown only while HasChildren is true.
                childMarker.Bind(Visual.IsVisibleProperty, new Binding("HasChildren"));
                childMarker.Bind(TextBlock.ForegroundProperty, childMarker.GetResourceObservable("SolretecTextMutedBrush"));
                // The marker goes into root rather than the button content, so it sits beside the
                // button and is not part of the clickable area.
                root.Children.Add(childMarker);

                return root;
            }
        }
    }
}
