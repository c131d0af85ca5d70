using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>The Achievements page: every achievement, grouped by category, with the player's progress.</summary>
public sealed partial class AchievementsViewModel : ViewModelBase
{
    private readonly GameService _game;

    public AchievementsViewModel(GameService game)
    {
        _game = game;
        Groups = game.AchievementDefinitions.All.GroupBy(a => a.Category)
            .Select(g => new AchievementGroupViewModel(g.Key.ToString(), g.Select(a => new AchievementCardViewModel(a)).ToList()))
            .ToList();
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    /// <summary>A list, as the view's index pills look a group up by its position.</summary>
    public List<AchievementGroupViewModel> Groups { get; }

    [ObservableProperty] private string _userName = "";

    private void Refresh()
    {
        UserName = _game.Player.Name;
        foreach (var card in Groups.SelectMany(g => g.Achievements))
            card.Refresh(_game.Player);
    }
}
