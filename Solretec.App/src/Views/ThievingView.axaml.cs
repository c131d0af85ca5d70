/*
 * Re-lays out the drop-feed list whenever the bound view model's DropFeed collection changes, and
 * moves its one subscription along when the DataContext is swapped.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class ThievingView : UserControl
{
    private ThievingViewModel? _vm;

    public ThievingView()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object? sender, System.EventArgs e)
    {
        // Unsubscribe from the previous view model first, so a replaced one no longer triggers
        // remeasures here.
        if (_vm is not null)
            _vm.DropFeed.CollectionChanged -= OnDropFeedChanged;

        // Any other DataContext type leaves _vm null, so no subscription is made.
        _vm = DataContext as ThievingViewModel;

        if (_vm is not null)
            _vm.DropFeed.CollectionChanged += OnDropFeedChanged;
    }

    private void OnDropFeedChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Posted at background priority, so the remeasure is queued on the UI thread instead of
        // running inside the change notification.
        Dispatcher.UIThread.Post(() => DropFeedItemsControl.InvalidateMeasure(),
            Avalonia.Threading.DispatcherPriority.Background);
    }
}
