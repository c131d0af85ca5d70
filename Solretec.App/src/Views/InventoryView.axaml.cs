/*
 * Code-behind for an inventory view. It lets the user drag a filled slot onto a tab to move it
 * there, and it also shows hover popups and focuses the search box. Pressing on a slot records a
 * pending drag, moving past a small distance starts an in-process drag that carries the slot view
 * model, and releasing first cancels it. The tab strip handles drag-over, leave and drop by
 * toggling a "dragover" class on the targeted tab button. On drop it asks the InventoryViewModel
 * to move the slot to that tab's index.
 */
using System;
using Avalonia;
using Avalonia.Input;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Solretec.App.ViewModels;
using System.Linq;

namespace Solretec.App.Views;

public partial class InventoryView : UserControl
{
    public InventoryView()
    {
        InitializeComponent();
        // Direct plus Bubble lets drag events be seen whether they are raised on the items control
        // itself or bubble up from a tab button inside it.
        TabsItemsControl.AddHandler(DragDrop.DragOverEvent, OnTabDragOver, Avalonia.Interactivity.RoutingStrategies.Direct | Avalonia.Interactivity.RoutingStrategies.Bubble);
        TabsItemsControl.AddHandler(DragDrop.DragLeaveEvent, OnTabDragLeave, Avalonia.Interactivity.RoutingStrategies.Direct | Avalonia.Interactivity.RoutingStrategies.Bubble);
        TabsItemsControl.AddHandler(DragDrop.DropEvent, OnTabDrop, Avalonia.Interactivity.RoutingStrategies.Direct | Avalonia.Interactivity.RoutingStrategies.Bubble);
        // Passing true receives pointer events even after a child control has marked them handled,
        // so a press on a slot's inner content still starts a drag.
        SlotsItemsControl.AddHandler(PointerPressedEvent, OnSlotPointerPressed, Avalonia.Interactivity.RoutingStrategies.Bubble, true);
        SlotsItemsControl.AddHandler(PointerMovedEvent, OnSlotPointerMoved, Avalonia.Interactivity.RoutingStrategies.Bubble, true);
        SlotsItemsControl.AddHandler(PointerReleasedEvent, OnSlotPointerReleased, Avalonia.Interactivity.RoutingStrategies.Bubble, true);
    }

    /// <summary>
    /// This is the minimum pointer travel before a press becomes a drag. For example, moving by (3,
    /// 3) gives about 4.24, which starts one.
    /// </summary>
    private const double DragThreshold = 4d;
    /// <summary>
    /// An in-process format carries the slot object itself, so only drops inside this process can
    /// read it.
    /// </summary>
    private static readonly DataFormat<InventorySlotViewModel> SlotDragFormat = DataFormat.CreateInProcessFormat<InventorySlotViewModel>("solretec-inventory-slot");
    private PointerPressedEventArgs? _pendingDragStart;
    private InventorySlotViewModel? _pendingDragSlot;
    private Point _pendingDragStartPoint;

    private void OnOpenSearchClick(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        // Posting defers the focus call until the current click has been fully processed.
        Dispatcher.UIThread.Post(() => SearchBox.Focus());
    }

    private void OnSlotPointerEntered(object? sender, PointerEventArgs e)
    {
        if (sender is not Control control || control.DataContext is not InventorySlotViewModel slot || DataContext is not InventoryViewModel vm)
        {
            return;
        }

        // The popup is anchored to the hovered slot control before the view model begins the
        // hover.
        HoverPopup.PlacementTarget = control;
        vm.BeginHover(slot);
    }

    private void OnSlotPointerExited(object? sender, PointerEventArgs e)
    {
        if (DataContext is InventoryViewModel vm)
        {
            vm.EndHover();
        }
    }

    private void OnSlotPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Empty slots, whose Stack is null, never start a drag.
        if (e.Source is not Control control || control.DataContext is not InventorySlotViewModel slot || slot.Stack is null)
        {
            return;
        }
        if (!e.GetCurrentPoint(control).Properties.IsLeftButtonPressed)
        {
            return;
        }
        // The original press args are kept because DoDragDropAsync takes the press event that
        // began the gesture.
        _pendingDragStart = e;
        _pendingDragSlot = slot;
        _pendingDragStartPoint = e.GetPosition(control);
    }

    private async void OnSlotPointerMoved(object? sender, PointerEventArgs e)
    {
        if (_pendingDragStart is null || _pendingDragSlot is null || e.Source is not Control control) return;
        var pos = e.GetPosition(control);
        var delta = pos - _pendingDragStartPoint;
        if (Math.Sqrt(delta.X * delta.X + delta.Y * delta.Y) < DragThreshold) return;
        var start = _pendingDragStart;
        var slot = _pendingDragSlot;
        // Clearing the pending state before the await keeps later move events during the drag from
        // starting a second one.
        _pendingDragStart = null;
        _pendingDragSlot = null;
        var transfer = new DataTransfer();
        transfer.Add(DataTransferItem.Create(SlotDragFormat, slot));
        await DragDrop.DoDragDropAsync(start, transfer, DragDropEffects.Move);
    }

    private void OnSlotPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        // A release before the threshold is reached cancels the pending drag.
        _pendingDragStart = null;
        _pendingDragSlot = null;
    }

    private static InventoryTabOptionViewModel? FindTargetTab(object? source)
    {
        if (source is not Visual visual)
        {
            return null;
        }
        // The source is checked first, then its ancestors from nearest outward. The first control
        // whose data context is a tab option wins.
        if (visual is Control && visual.DataContext is InventoryTabOptionViewModel direct)
        {
            return direct;
        }
        foreach (var ancestor in visual.GetVisualAncestors())
        {
            if (ancestor is Control && ancestor.DataContext is InventoryTabOptionViewModel tab)
            {
                return tab;
            }
        }

        return null;
    }

    private void OnTabDragOver(object? sender, DragEventArgs e)
    {
        // Any payload other than a slot is refused with None, and no tab is targeted.
        e.DragEffects = e.DataTransfer.Contains(SlotDragFormat) ? DragDropEffects.Move : DragDropEffects.None;
        var targeted = e.DragEffects != DragDropEffects.None ? FindTargetTab(e.Source) : null;
        foreach (var button in TabsItemsControl.GetVisualDescendants().OfType<Button>())
        {
            // Reference equality highlights only the button bound to the exact targeted tab. Every
            // other button loses the class.
            var isTarget = targeted is not null && ReferenceEquals(button.DataContext, targeted);
            if (isTarget && !button.Classes.Contains("dragover"))
            {
                button.Classes.Add("dragover");
            }
            else if (!isTarget)
            {
                button.Classes.Remove("dragover");
            }
        }
    }

    private void OnTabDragLeave(object? sender, DragEventArgs e)
    {
        foreach (var button in TabsItemsControl.GetVisualDescendants().OfType<Button>())
        {
            button.Classes.Remove("dragover");
        }
    }

    private void OnTabDrop(object? sender, DragEventArgs e)
    {
        // Highlights are cleared before validation, so they go away even when the drop is
        // rejected.
        foreach (var button in TabsItemsControl.GetVisualDescendants().OfType<Button>())
        {
            button.Classes.Remove("dragover");
        }

        var slot = e.DataTransfer.TryGetValue(SlotDragFormat);
        if (slot is null)
        {
            return;
        }

        var target = FindTargetTab(e.Source);
        if (target is null)
        {
            return;
        }

        if (DataContext is InventoryViewModel vm)
        {
            // The tab's Index, not the tab object, identifies the destination.
            vm.MoveSlotToTab(slot, target.Index);
        }
    }
}
