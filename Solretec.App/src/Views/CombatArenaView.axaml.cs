/*
 * Keeps the drop-feed list laid out by following the view model's DropFeed collection. Each change
 * queues a background-priority re-measure of the items control on the UI thread, and the
 * subscription moves with DataContext.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Solretec.App.ViewModels;
using System;
using System.Collections.Specialized;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    private CombatArenaViewModel? _vm;

    public CombatArenaView()
    {
        this.InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object? sender, EventArgs e)
    {
        // Unsubscribe from previous
        if (_vm != null)
        {
            // Detaching first stops the old collection from still calling this view after the
            // DataContext is replaced.
            _vm.DropFeed.CollectionChanged -= OnDropFeedChanged;
        }

        // A DataContext of any other type gives null, which leaves no subscription.
        _vm = DataContext as CombatArenaViewModel;

        if (_vm != null)
        {
            _vm.DropFeed.CollectionChanged += OnDropFeedChanged;
        }
    }

    private void OnDropFeedChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Force a re-measure after the drop feed changes
        Dispatcher.UIThread.Post(() =>
        {
            // Posted at Background priority, so this runs only after higher-priority dispatcher
            // work has run.
            DropFeedItemsControl.InvalidateMeasure();
        }, DispatcherPriority.Background);
    }
}
