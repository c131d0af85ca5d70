/*
 * Sets up the desktop app once the framework finishes initializing, then defines code-built
 * templates for a locale picker. Startup registers the English localization provider, sends each
 * log output to standard error, and opens a hub window backed by the hub view model. The templates
 * build a wrapping item panel, a per-locale flag button, a vertical menu stack and a state label.
 * The button binds to item properties such as SelectCommand, DisplayName, Icon, IsSelected,
 * NewBadge, HasNewBadge and HasIndicator. Themed brushes are read from application resources when
 * a control is built, with fixed fallbacks when a key is missing.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml;
using Solretec.App.Localization;
using Solretec.App.ViewModels;
using Solretec.App.Views;
using Solretec.Core;

namespace Solretec.App;

public partial class App : Avalonia.Application
{
    /// <summary>
    /// The provider and the log handler are set up before the window and its view model are
    /// created, so both are in place by the time the view model is resolved.
    /// </summary>
    public override void OnFrameworkInitializationCompleted()
    {
        var localization = Services.Get<LocalizationService>();
        localization.AddProvider(new EnglishLocalizationProvider());
        SolretecLog.Ready += output => Console.Error.WriteLine(output);

        // The pattern matches only a classic desktop lifetime whose MainWindow is still null. A
        // window assigned earlier is never replaced, and other lifetime kinds get no window here.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime { MainWindow: null } desktop)
        {
            var mainWindow = new HubWindow
            {
                DataContext = Services.Get<HubViewModel>()
            };
            desktop.MainWindow = mainWindow;
        }

        // The base call comes after MainWindow is assigned.
        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Items flow horizontally and wrap onto new rows, with 2 pixels between items and between
    /// rows.
    /// </summary>
    private sealed class LocalePanelTemplate : ITemplate<object?, Control>
    {
        public Control? Build(object? param)
        {
            return new WrapPanel
            {
                Orientation = Avalonia.Layout.Orientation.Horizontal,
                ItemSpacing = 2,
                LineSpacing = 2
            };
        }
    }

    private sealed class LocaleButtonTemplate : ITemplate<object?, Control>
    {
        public Control? Build(object? param)
        {
            // The transparent background and zero border and padding leave only the content
            // visible while the whole area stays clickable.
            var root = new Button
            {
                Background = Avalonia.Media.Brushes.Transparent,
                BorderThickness = new Avalonia.Thickness(0),
                Padding = new Avalonia.Thickness(0),
                Cursor = new Avalonia.Input.Cursor(Avalonia.Input.StandardCursorType.Hand)
            };
            // These bindings have no source, so they resolve against the DataContext of each
            // generated item.
            root.Bind(Button.CommandProperty, new Avalonia.Data.Binding("SelectCommand"));
            root.Bind(ToolTip.TipProperty, new Avalonia.Data.Binding("DisplayName"));

            var container = new StackPanel
            {
                Orientation = Avalonia.Layout.Orientation.Horizontal,
                Spacing = 3,
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center
            };

            // The host panel overlays its children in the order they are added: the flag first,
            // then the ring, then the check badge on top.
            var imageHost = new Panel { Width = 28, Height = 28 };
            var flagImage = new Image
            {
                Width = 28,
                Height = 28,
                Stretch = Avalonia.Media.Stretch.Uniform
            };
            flagImage.Bind(Image.SourceProperty, new Avalonia.Data.Binding("Icon"));
            Avalonia.Media.RenderOptions.SetBitmapInterpolationMode(flagImage, Avalonia.Media.Imaging.BitmapInterpolationMode.HighQuality);

            // A margin of -3 lets the 34-pixel ring extend 3 pixels past each side of the 28-pixel
            // host, since 28 + 3 + 3 = 34.
            var ring = new Border
            {
                Classes = { "ring" },
                Width = 34,
                Height = 34,
                Margin = new Avalonia.Thickness(-3),
                CornerRadius = new Avalonia.CornerRadius(7)
            };
            ring.Bind(Border.IsVisibleProperty, new Avalonia.Data.Binding("IsSelected"));

            // Brushes are looked up once, when Build runs, so later resource changes do not reach
            // an existing control. The margin pushes the badge 4 pixels past the host's top-right
            // corner. Hit testing is turned off so clicks on the badge still reach the button.
            var check = new Border
            {
                Width = 13,
                Height = 13,
                CornerRadius = new Avalonia.CornerRadius(6.5),
                Background = Avalonia.Application.Current!.TryFindResource("SolretecAccentBrush", out var selectedBrush) ? (Avalonia.Media.IBrush?)selectedBrush : Avalonia.Media.Brushes.Gold,
                BorderBrush = Avalonia.Application.Current!.TryFindResource("SolretecCardBrush", out var screenBrush) ? (Avalonia.Media.IBrush?)screenBrush : Avalonia.Media.Brushes.White,
                BorderThickness = new Avalonia.Thickness(1.5),
                HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Right,
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Top,
                Margin = new Avalonia.Thickness(0, -4, -4, 0),
                IsHitTestVisible = false,
                Child = new TextBlock
                {
                    Text = "⇄",
                    FontSize = 8,
                    FontWeight = Avalonia.Media.FontWeight.Bold,
                    Foreground = Avalonia.Application.Current!.TryFindResource("SolretecCardBrush", out var checkBackdrop) ? (Avalonia.Media.IBrush?)checkBackdrop : Avalonia.Media.Brushes.White,
                    HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center,
                    VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center
                }
            };
            check.Bind(Border.IsVisibleProperty, new Avalonia.Data.Binding("IsSelected"));

            imageHost.Children.Add(flagImage);
            imageHost.Children.Add(ring);
            imageHost.Children.Add(check);

            container.Children.Add(imageHost);

            // This badge and the next one show the same NewBadge text, but their visibility
            // bindings are opposites. When HasNewBadge is true, this themed badge shows; when it
            // is false, the fixed-colour one shows.
            var newBadge = new TextBlock
            {
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center,
                FontSize = 12,
                Foreground = Avalonia.Application.Current!.TryFindResource("SolretecTextBrush", out var textBrush) ? (Avalonia.Media.IBrush?)textBrush : Avalonia.Media.Brushes.White
            };
            newBadge.Bind(TextBlock.TextProperty, new Avalonia.Data.Binding("NewBadge"));
            newBadge.Bind(Avalonia.Visual.IsVisibleProperty, new Avalonia.Data.Binding("HasNewBadge"));
            container.Children.Add(newBadge);

            var fallbackBadge = new TextBlock
            {
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center,
                FontSize = 12,
                FontWeight = Avalonia.Media.FontWeight.SemiBold,
                Foreground = Avalonia.Media.Brush.Parse("#FFFF8A80")
            };
            fallbackBadge.Bind(TextBlock.TextProperty, new Avalonia.Data.Binding("NewBadge"));
            // The leading "!" negates the bound value, so this badge is visible exactly when
            // HasNewBadge is false.
            fallbackBadge.Bind(Avalonia.Visual.IsVisibleProperty, new Avalonia.Data.Binding("!HasNewBadge"));
            container.Children.Add(fallbackBadge);

            // The "+" marker shows only when HasIndicator is true, and its 4-pixel side margins
            // keep it apart from the badge text.
            var indicator = new TextBlock
            {
                Text = "+",
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center,
                FontSize = 12,
                Margin = new Avalonia.Thickness(4, 0, 4, 0),
                Foreground = Avalonia.Application.Current!.TryFindResource("SolretecTextMutedBrush", out var indicatorBrush) ? (Avalonia.Media.IBrush?)indicatorBrush : Avalonia.Media.Brushes.White
            };
            indicator.Bind(Avalonia.Visual.IsVisibleProperty, new Avalonia.Data.Binding("HasIndicator"));
            container.Children.Add(indicator);

            root.Content = container;

            return root;
        }
    }

    /// <summary>
    /// Menu entries stack vertically with 1 pixel between them, and the stack is centered
    /// horizontally.
    /// </summary>
    private sealed class LocaleMenuTemplate : ITemplate<object?, Control>
    {
        public Control? Build(object? param)
        {
            return new StackPanel
            {
                Orientation = Avalonia.Layout.Orientation.Vertical,
                Spacing = 1,
                HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center
            };
        }
    }

    private sealed class LocaleStateTemplate : ITemplate<object?, Control>
    {
        public Control? Build(object? param)
        {
            var text = new TextBlock
            {
                FontSize = 11,
                FontWeight = Avalonia.Media.FontWeight.SemiBold,
                Foreground = Avalonia.Application.Current!.TryFindResource("SolretecAccentBrush", out var accentBrush) ? (Avalonia.Media.IBrush?)accentBrush : Avalonia.Media.Brushes.Gold,
                HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center
            };
            // An empty-path binding targets the DataContext itself, so the label shows the bound
            // item's string form.
            text.Bind(TextBlock.TextProperty, new Avalonia.Data.Binding());
            return text;
        }
    }
}
