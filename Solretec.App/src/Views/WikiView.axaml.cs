/*
 * Wires the wiki view's pointer handling and layout sizing to its WikiViewModel. A click in either
 * navigation list closes an open detail view and returns to the gallery. The mouse Back button
 * steps back one level through the view model's navigation states. Height changes of the content
 * grid are copied onto the four scroll viewers.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        InitializeComponent();
        // Registered with handledEventsToo so presses still arrive here even after the list boxes
        // mark them handled during selection.
        NavGroupsListBox.AddHandler(
            InputElement.PointerPressedEvent,
            OnNavPointerPressed,
            RoutingStrategies.Direct | RoutingStrategies.Bubble,
            handledEventsToo: true);
        SubcatListBox.AddHandler(
            InputElement.PointerPressedEvent,
            OnNavPointerPressed,
            RoutingStrategies.Direct | RoutingStrategies.Bubble,
            handledEventsToo: true);
        ContentGrid.SizeChanged += (_, e) =>
        {
            double h = e.NewSize.Height;
            // Non-positive heights are skipped, so the viewers keep their last positive height.
            if (h <= 0)
                return;
            GalleryScrollViewer.Height = h;
            AreaDetailScrollViewer.Height = h;
            EnemyDetailScrollViewer.Height = h;
            ItemDetailScrollViewer.Height = h;
        };
    }

    private void OnNavPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        var props = e.GetCurrentPoint(null).Properties;
        // Side-button presses are ignored here; XButton1 is handled by OnPointerPressed instead.
        if (props.PointerUpdateKind is PointerUpdateKind.XButton1Pressed or PointerUpdateKind.XButton2Pressed)
            return;

        if (DataContext is WikiViewModel vm && vm.ShowDetail)
            vm.ExitDetailToGalleryCommand.Execute(null);
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);

        base.OnPointerPressed(e);

        var props = e.GetCurrentPoint(null).Properties;
        if (props.PointerUpdateKind != PointerUpdateKind.XButton1Pressed)
            return;

        if (DataContext is not WikiViewModel vm)
            return;

        // Prefer back stack; else enemy / spell / wiki detail steps — avoids leaving the whole Wiki tab on mouse Back.
        if (vm.CanGoBack)
        {
            vm.GoBackCommand.Execute(null);
            e.Handled = true;
        }
        else if (vm.ShowEnemyDetail)
        {
            // The first matching branch wins: for example, with an empty back stack and an enemy
            // detail open, Back returns to the area detail, not the gallery.
            vm.BackToAreaDetailCommand.Execute(null);
            e.Handled = true;
        }
        else if (vm.ShowSpellDetail)
        {
            vm.BackToMagicDetailCommand.Execute(null);
            e.Handled = true;
        }
        else if (vm.ShowDetail || vm.ShowCombatAreaDetail || vm.ShowThievingTargetDetail ||
                 (vm.ShowGallery && vm.HasReturnNavigation))
        {
            // If no branch matches, e stays unhandled and the press keeps routing to ancestors.
            vm.BackToGalleryCommand.Execute(null);
            e.Handled = true;
        }
    }
}
