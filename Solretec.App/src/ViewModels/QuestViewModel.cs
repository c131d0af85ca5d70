using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>
/// The quest list: every quest as a card, the turned-in ones hidden on request. The clock is the last tick's
/// time (<c>Player.LastSeenAt</c>), so timers move with the engine.
/// </summary>
public sealed partial class QuestViewModel : ViewModelBase
{
    private readonly GameService _game;
    private readonly List<QuestCardViewModel> _cards;

    public QuestViewModel(GameService game)
    {
        _game = game;
        _cards = game.QuestDefinitions.All.Select(q => new QuestCardViewModel(game, q, this)).ToList();
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    [ObservableProperty] private bool _hideCompleted;
    [ObservableProperty] private IReadOnlyList<QuestCardViewModel> _quests = [];

    partial void OnHideCompletedChanged(bool value) => Refresh();

    internal void Refresh()
    {
        foreach (var card in _cards) card.Refresh(_game.Player.LastSeenAt);
        var shown = _cards.Where(c => !HideCompleted || !c.IsTurnedIn).ToList();
        if (!shown.SequenceEqual(Quests)) Quests = shown;
    }
}
