using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Alchemy page: one tab per potion group, each potion a card; the current activity line.</summary>
public sealed partial class AlchemyViewModel : SkillPageViewModel
{
    /// <summary>For the view's Design.DataContext.</summary>
    public AlchemyViewModel() : this(GameService.Current)
    {
    }

    public AlchemyViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "alchemy", openSkillTree)
    {
        Tabs = ContentDatabase.AlchemyTabs
            .Select(t => new AlchemyTabViewModel(t.DisplayName, t.Potions.Select(p => new ActivityCardViewModel(game, p, Toggle)).ToList()))
            .ToList();
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        _selectedTab = Tabs.FirstOrDefault();
        Alias(nameof(XpFraction), nameof(LevelProgressFraction));
        Alias(nameof(XpText), nameof(LevelProgressDetail));
        Refresh(Now);
    }

    public IReadOnlyList<AlchemyTabViewModel> Tabs { get; }
    [ObservableProperty] private AlchemyTabViewModel? _selectedTab;

    /// <summary>The potion brewing, or why the last one stopped.</summary>
    [ObservableProperty] private StatusLineViewModel _activity = StatusLineViewModel.None;

    public double LevelProgressFraction => XpFraction;
    public string LevelProgressDetail => XpText;

    protected override void OnRefresh(DateTime now) => Activity = ActivityLine();
}
