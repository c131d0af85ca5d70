#nullable enable
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;

namespace Solretec.App.Views
{
    public partial class WikiView : UserControl
    {
        private partial class XamlClosure_46
        {
            public static object Build_1(IServiceProvider serviceProvider)
            {
                var button = new Button
                {
                    Background = new ImmutableSolidColorBrush(16777215u),
                    BorderThickness = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(8, 10, 8, 10),
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    Cursor = new Cursor(StandardCursorType.Hand),
                    [!Button.CommandProperty] = RootCommandBinding(serviceProvider, "NavigateToPageCommand"),
                    [!Button.CommandParameterProperty] = new Binding(),
                    Content = new TextBlock
                    {
                        [!TextBlock.TextProperty] = new Binding("Summary"),
                        FontSize = 13,
                        FontWeight = FontWeight.SemiBold,
                        Foreground = FindBrush(serviceProvider, "SolretecTextBrush")
                    }
                };
                return button;
            }

            public static object Build_2(IServiceProvider serviceProvider)
            {
                var textBlock = new TextBlock
                {
                    [!TextBlock.TextProperty] = new Binding("ErrorMessage"),
                    FontSize = 13,
                    Foreground = FindBrush(serviceProvider, "SolretecTextBrush"),
                    Margin = new Thickness(8, 2, 8, 2)
                };
                return textBlock;
            }

            public static object Build_3(IServiceProvider serviceProvider)
            {
                var panel = new WrapPanel();
                panel.SetValue(WrapPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
                return panel;
            }

            public static object Build_4(IServiceProvider serviceProvider)
            {
                var image = new Image
                {
                    [!Image.SourceProperty] = new Binding("ImageSource"),
                    Width = 72,
                    Height = 72,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Stretch = Stretch.Uniform
                };
                RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);

                var frame = new Border
                {
                    Width = 96,
                    Height = 96,
                    Background = FindBrush(serviceProvider, "SolretecPanelBrush"),
                    [!Border.BorderBrushProperty] = new Binding("AccentBrush"),
                    BorderThickness = new Thickness(1, 1, 1, 1),
                    CornerRadius = new CornerRadius(12, 12, 12, 12),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Child = image
                };

                var title = new TextBlock
                {
                    [!TextBlock.TextProperty] = new Binding("DisplayTitle"),
                    FontSize = 12,
                    Foreground = FindBrush(serviceProvider, "SolretecTextBrush"),
                    TextWrapping = TextWrapping.Wrap,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center
                };

                var button = new Button
                {
                    Background = new ImmutableSolidColorBrush(16777215u),
                    BorderThickness = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(8, 8, 8, 8),
                    Cursor = new Cursor(StandardCursorType.Hand),
                    VerticalAlignment = VerticalAlignment.Top,
                    VerticalContentAlignment = VerticalAlignment.Top,
                    [!Button.CommandProperty] = RootCommandBinding(serviceProvider, "OpenPageCommand"),
                    [!Button.CommandParameterProperty] = new Binding(),
                    Content = new StackPanel
                    {
                        Width = 120,
                        Spacing = 8,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Children = { frame, title }
                    }
                };
                return button;
            }

            private static Binding RootCommandBinding(IServiceProvider serviceProvider, string commandName)
            {
                return new Binding("DataContext." + commandName)
                {
                    ElementName = "WikiRoot",
                    NameScope = new WeakReference<INameScope?>(serviceProvider.GetService(typeof(INameScope)) as INameScope)
                };
            }

            private static IBrush? FindBrush(IServiceProvider serviceProvider, string key)
            {
                return new StaticResourceExtension(key).ProvideValue(serviceProvider) as IBrush;
            }
        }
    }
}
