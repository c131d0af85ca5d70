/*
 * Routes pointer activity over the wiki reader to the view model and builds the flat link button
 * used for wiki entries. The constructor attaches move, exit and press handlers. Move and press
 * sort the pointer source the same way: a scroll bar, ScrollViewer or Slider counts as chrome
 * interaction, anything inside ReaderToggleChrome is ignored, and everything else counts as body
 * interaction. A press on the body also toggles the chapter layer when no reader panel is open.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using Avalonia.VisualTree;

namespace Solretec.App.Views;

/// <summary>
/// LightNovelPub-style reader: hover the BG for nav chrome + (optional) panels,
/// click toggles chapter navigation only.
/// </summary>
public partial class WikiView : UserControl
{
    public WikiView()
    {
        InitializeComponent();
        // Tunnel routing lets this view see moves and presses before child controls handle them,
        // so hovering inner content still reaches the view model.
        AddHandler(InputElement.PointerMovedEvent, ReaderChrome_PointerMoved, RoutingStrategies.Tunnel);
        // Direct routing reports only the pointer leaving this control itself, not each child it
        // crosses.
        AddHandler(InputElement.PointerExitedEvent, ReaderChrome_PointerExited, RoutingStrategies.Direct);
        AddHandler(InputElement.PointerPressedEvent, ReaderChrome_PointerPressed, RoutingStrategies.Tunnel);
    }

    /// <summary>Reader body / empty sheet hover → show chrome (not on scroll/nav toggle).</summary>
    private void ReaderChrome_PointerMoved(object? sender, PointerEventArgs e)
    {
        // Without a WikiViewModel there is nothing to notify, so the event is ignored.
        if (DataContext is not ViewModels.WikiViewModel w)
            return;
        var src = e.Source as Visual;
        if (src.FindAncestorOfType<ScrollBar>(true) != null)
        {
            w.InteractWithReaderChrome();
            return;
        }
        // Covers the scroll container or a slider being the source itself, since the ancestor
        // check above only matches scroll bar parts.
        if (src is ScrollViewer or Slider)
        {
            w.InteractWithReaderChrome();
            return;
        }
        // Pointer movement over the toggle chrome or any of its descendants changes neither chrome
        // nor body state.
        if (src != null && (src == ReaderToggleChrome || ReaderToggleChrome.IsVisualAncestorOf(src)))
            return;
        w.InteractWithReaderBody();
    }

    private void ReaderChrome_PointerExited(object? sender, PointerEventArgs e)
    {
        if (DataContext is ViewModels.WikiViewModel w)
            w.ReaderChromePointerExitedMain();
    }

    private void ReaderChrome_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        if (DataContext is not ViewModels.WikiViewModel w)
            return;
        var src = e.Source as Visual;
        if (src.FindAncestorOfType<ScrollBar>(true) != null)
        {
            w.InteractWithReaderChrome();
            return;
        }
        if (src is ScrollViewer or Slider)
        {
            w.InteractWithReaderChrome();
            return;
        }
        // Presses on the toggle chrome are left to that control, so they never also count as a
        // body click.
        if (src != null && (src == ReaderToggleChrome || ReaderToggleChrome.IsVisualAncestorOf(src)))
            return;
        w.InteractWithReaderBody();
        // An open reader panel blocks the chapter toggle; the body interaction above is still
        // reported.
        if (!w.ReaderPanelOpen)
        {
            // The toggle is posted at Input priority, so it runs after the current press has
            // finished routing instead of inside it.
            Dispatcher.UIThread.Post(() => w.ToggleReaderChapterLayerCommand.Execute(null),
                DispatcherPriority.Input);
        }
    }

    /// <summary>Flat link button for a wiki entry: optional icon, title and detail line.</summary>
    private Button BuildEntryLinkButton()
    {
        var button = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0, 0, 0, 0),
            Padding = new Thickness(0, 3, 0, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
        };
        // The command binds through the element named WikiRoot to reach the view's own view model,
        // while the parameter below comes from the entry's data context.
        button.Bind(Button.CommandProperty, new Binding("DataContext.OpenEntryCommand") { ElementName = "WikiRoot" });
        button.Bind(Button.CommandParameterProperty, new Binding("EntryKey"));

        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10,
        };
        button.Content = row;

        var icon = new Image
        {
            Width = 22,
            Height = 22,
            Stretch = Stretch.Uniform,
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        // The icon is hidden whenever the entry has no Icon value.
        icon.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        row.Children.Add(icon);

        var title = new TextBlock
        {
            FontSize = 14,
            VerticalAlignment = VerticalAlignment.Center,
        };
        title.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
        // If either brush resource is missing, the text keeps its default foreground.
        if (this.TryFindResource("SolretecAccentBrush", out var accent))
            title.Foreground = accent as IBrush;
        row.Children.Add(title);

        var detail = new TextBlock
        {
            FontSize = 13,
            VerticalAlignment = VerticalAlignment.Center,
        };
        if (this.TryFindResource("SolretecLabelBrush", out var label))
            detail.Foreground = label as IBrush;
        var inlines = detail.Inlines!;
        var detailRun = new Run();
        detailRun.Bind(Run.TextProperty, new Binding("Detail"));
        // The inlines render as Detail, two spaces, "(", a space, Category, a space, ")". For
        // example, Detail "Boss" and Category "Enemy" give "Boss  ( Enemy )".
        inlines.Add(detailRun);
        inlines.Add(" ");
        inlines.Add(new Run { Text = " (" });
        inlines.Add(" ");
        var categoryRun = new Run();
        categoryRun.Bind(Run.TextProperty, new Binding("Category"));
        inlines.Add(categoryRun);
        inlines.Add(" ");
        inlines.Add(new Run { Text = ")" });
        row.Children.Add(detail);

        return button;
    }
}
