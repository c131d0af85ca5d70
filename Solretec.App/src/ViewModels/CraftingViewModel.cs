/*
 * Builds the Crafting page as tabs of titled groups of activity cards, adds every card to the base
 * Cards list, and on each refresh sets the status line from the base page's ActivityLine.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>The Crafting page: one tab per crafting tab, its recipes in titled groups.</summary>
public sealed partial class CraftingViewModel : SkillPageViewModel
{
    public CraftingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "crafting", openSkillTree)
    {
        Tabs = Build(game, ContentDatabase.CraftingTabs, Toggle);
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        // Assigned through the field, so no change notification is raised during construction.
        _selectedTab = Tabs.FirstOrDefault();
        Alias(nameof(Level), nameof(CurrentLevel));
        Alias(nameof(XpFraction), nameof(CurrentLevelProgress));
        Alias(nameof(XpText), nameof(XpRemainingText));
        Alias(nameof(PotionLine), nameof(ActiveBoost));
        // Runs after Cards is filled, so the first refresh covers every card.
        Refresh(Now);
    }

    public IReadOnlyList<CraftingTabViewModel> Tabs { get; }
    [ObservableProperty] private CraftingTabViewModel? _selectedTab;

    /// <summary>The craft running, or why the last one stopped.</summary>
    [ObservableProperty] private StatusLineViewModel _focusedItem = StatusLineViewModel.None;

    public int CurrentLevel => Level;
    public double CurrentLevelProgress => XpFraction;
    public string XpRemainingText => XpText;
    public StatusLineViewModel ActiveBoost => PotionLine;

    protected override void OnRefresh(DateTime now) => FocusedItem = ActivityLine();

    /// <summary>Crafting and Tailoring tabs: the groups of each tab as cards.</summary>
    internal static IReadOnlyList<CraftingTabViewModel> Build(GameService game, IEnumerable<CraftingTabDef> tabs, Action<ActivityCardViewModel> toggle) =>
        tabs.Select(t => new CraftingTabViewModel(t.DisplayName,
            t.Groups.Select(g => new CraftingGroupViewModel(g.Header, g.Items.Select(i => new ActivityCardViewModel(game, i, toggle)).ToList())).ToList()))
        .ToList();
}
