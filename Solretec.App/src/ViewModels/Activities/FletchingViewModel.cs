/*
 * Builds the Fletching page from the content's fletching tabs, with one card per item; each card's
 * click goes through the inherited Toggle. The same cards are also added to the inherited Cards
 * list. The constructor runs Refresh once, at the end, after the tabs, cards and aliases exist.
 * OnRefresh adds the mastery line to each refresh.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels.Activities;

/// <summary>
/// The Fletching page: one tab per fletching tab; a tiered ingredient's chip on a card picks its tier
/// (<see cref="ActivityCardViewModel.SelectTier"/>). In ViewModels.Activities, as FletchingView's xmlns says.
/// </summary>
public sealed partial class FletchingViewModel : SkillPageViewModel
{
    public FletchingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "fletching", openSkillTree)
    {
        Tabs = ContentDatabase.FletchingTabs
            .Select(t => new FletchingTabViewModel(t.DisplayName, t.Items.Select(i => new ActivityCardViewModel(game, i, Toggle)).ToList()))
            .ToList();
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        // Setting the field rather than SelectedTab raises no change notification. With no tabs in
        // the content, no tab is selected.
        _selectedTab = Tabs.FirstOrDefault();
        // Each Alias pairs a base property with one of the getters below, which return the base
        // value under the name the view binds.
        Alias(nameof(XpFraction), nameof(ProgressFraction));
        Alias(nameof(XpText), nameof(XpLabel));
        Alias(nameof(HasUnspentTreePoints), nameof(HasSkillTreePoints));
        Alias(nameof(UnspentTreePointsText), nameof(SkillTreePointsText));
        Alias(nameof(CapeLine), nameof(CapeBonus));
        Refresh(Now);
    }

    public IReadOnlyList<FletchingTabViewModelBase> Tabs { get; }
    [ObservableProperty] private FletchingTabViewModelBase? _selectedTab;
    [ObservableProperty] private StatusLineViewModel _masteryBonus = StatusLineViewModel.None;

    public double ProgressFraction => XpFraction;
    public string XpLabel => XpText;
    public bool IsSkillTreeAvailable => HasSkillTree;
    public bool HasSkillTreePoints => HasUnspentTreePoints;
    public string SkillTreePointsText => UnspentTreePointsText;
    public StatusLineViewModel CapeBonus => CapeLine;

    protected override void OnRefresh(DateTime now)
    {
        var mastery = Game.SkillTree.GetMasteryBonusPoints(Player, SkillId);
        // For example, 3 mastery points show "Mastery: +3 tree points"; zero or fewer hides the
        // line with None.
        MasteryBonus = mastery > 0 ? new($"Mastery: +{mastery} tree points", true) : StatusLineViewModel.None;
    }
}
