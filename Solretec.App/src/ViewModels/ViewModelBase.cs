using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// Base of the page view models: the ones <see cref="ViewLocator"/> shows as pages. A page that refreshes on every
/// tick listens through <see cref="RefreshOnUpdates"/>; the main window stops it when it leaves the page and starts
/// it again when it comes back to it (a Back button), so pages left behind don't keep refreshing.
/// </summary>
public abstract class ViewModelBase : ObservableObject
{
    private GameService? _game;
    private Action? _refresh;

    protected void RefreshOnUpdates(GameService game, Action refresh)
    {
        (_game, _refresh) = (game, refresh);
        game.Updated += refresh;
    }

    internal void Left()
    {
        if (_game is not null) _game.Updated -= _refresh;
    }

    internal void Shown()
    {
        if (_game is null) return;
        // A new page listens already: listen once, and catch up with what happened while it was left.
        _game.Updated -= _refresh;
        _game.Updated += _refresh;
        _refresh!();
    }
}
