using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// Gear screen view. The only imperative thing the view does is translate
/// pointer hover events on slot rows into calls to
/// <see cref="GearViewModel.BeginHover"/> / <see cref="GearViewModel.EndHover"/>
/// on the shared <see cref="GearViewModel"/>.
/// </summary>
public partial class GearView : UserControl
{
    public GearView()
    {
        InitializeComponent();
        BuildLayout();
    }

    private void OnSlotPointerEntered(object? sender, PointerEventArgs e)
    {
        // Ignore the event unless the sender is a control bound to a slot row and this view is
        // bound to the gear view model; otherwise no popup is anchored and no hover starts.
        if (sender is not Control slot ||
            slot.DataContext is not GearSlotViewModel row ||
            DataContext is not GearViewModel vm)
        {
            return;
        }

        // Hover popup lives in this view's XAML; anchor it to the slot that
        // was entered.
        HoverPopup.PlacementTarget = slot;
        vm.BeginHover(row);
    }

    private void OnSlotPointerExited(object? sender, PointerEventArgs e)
    {
        if (DataContext is GearViewModel vm)
        {
            // Leaving only ends the hover on the view model and leaves the popup's placement
            // target as it was.
            vm.EndHover();
        }
    }
}
