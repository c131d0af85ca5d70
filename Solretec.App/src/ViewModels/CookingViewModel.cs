/*
 * Builds the Cooking page's tabs from the content's cooking tabs, each recipe becoming an activity
 * card wired to the base page's Toggle; the tab with id "meat" gets the meat tab view model and
 * every other tab the fish one. All cards also go into the base Cards list. Each refresh builds a
 * new fire model for the given time and picks the queue line.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Cooking page: one tab per cooking tab with photo cards; cooking needs the shared fire (Core rule).</summary>
public sealed partial class CookingViewModel : SkillPageViewModel
{
    public CookingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "cooking", openSkillTree)
    {
        Tabs = ContentDatabase.CookingTabs.Select(t =>
        {
            var cards = t.Recipes.Select(r => new ActivityCardViewModel(game, r, Toggle)).ToList();
            return t.Id == "meat" ? (CookingTabViewModelBase)new CookingMeatTabViewModel(t.DisplayName, cards) : new CookingFishTabViewModel(t.DisplayName, cards);
        }).ToList();
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        // Assigned through the field, so no change notification is raised during construction.
        _selectedTab = Tabs.FirstOrDefault();
        Alias(nameof(XpFraction), nameof(ProgressFraction));
        Alias(nameof(CapeLine), nameof(Skillcape));
        // Runs last, after Cards is filled, so the first refresh covers every card.
        Refresh(Now);
    }

    public IReadOnlyList<CookingTabViewModelBase> Tabs { get; }
    [ObservableProperty] private CookingTabViewModelBase? _selectedTab;
    [ObservableProperty] private FireViewModel _fire = null!;

    /// <summary>What the kitchen is doing: why cooking stopped or can't run, or what is cooking.</summary>
    [ObservableProperty] private StatusLineViewModel _queue = StatusLineViewModel.None;

    public double ProgressFraction => XpFraction;
    public bool IsSkillTreeUnlocked => HasSkillTree;
    public StatusLineViewModel Skillcape => CapeLine;

    protected override void OnRefresh(DateTime now)
    {
        Fire = new FireViewModel(Player, now);
        var cooking = Cards.FirstOrDefault(c => c.IsActive);
        // Precedence: a stop reason first, then an unlit fire while a card is active, then the
        // recipe cooking, else no line.
        Queue = StopReason is { } reason ? new(reason, true)
            : cooking is not null && !Fire.IsLit ? new("No fire lit: cooking stops until a fire burns.", true)
            : cooking is not null ? new($"Cooking {cooking.DisplayName}", true)
            : StatusLineViewModel.None;
    }
}
