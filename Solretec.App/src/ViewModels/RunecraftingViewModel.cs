/*
 * Builds the Runecrafting page from the content's rune tabs, with one card per rune. Every card is
 * also added to the page's Cards list, so OnRefresh can find the running one. OnRefresh fills two
 * status lines: the rune being crafted, and the equipped pouch's XP bonus.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Runecrafting page: one tab per rune group, each rune a card; the XP per craft and the pouch bonus.</summary>
public sealed partial class RunecraftingViewModel : SkillPageViewModel
{
    public RunecraftingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "runecrafting", openSkillTree)
    {
        Tabs = ContentDatabase.RunecraftingTabs
            .Select(t => new RunecraftingTabViewModel(t.DisplayName, t.Runes.Select(r => new ActivityCardViewModel(game, r, Toggle)).ToList()))
            .ToList();
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        // Sets the field, not the generated property, so no change is raised during construction.
        // The value is null when the content has no tabs.
        _selectedTab = Tabs.FirstOrDefault();
        // Pairs base properties with the names that this page's view binds to, declared below.
        Alias(nameof(XpFraction), nameof(ProgressFraction));
        Alias(nameof(XpText), nameof(XpProgressSummary));
        Alias(nameof(HasUnspentTreePoints), nameof(HasTreeBadge));
        Alias(nameof(UnspentTreePointsText), nameof(TreeBadgeText));
        Refresh(Now);
    }

    public IReadOnlyList<RunecraftingTabViewModel> Tabs { get; }
    [ObservableProperty] private RunecraftingTabViewModel? _selectedTab;

    /// <summary>The rune crafting and its XP per craft, or why the last one stopped.</summary>
    [ObservableProperty] private StatusLineViewModel _xpGain = StatusLineViewModel.None;
    [ObservableProperty] private StatusLineViewModel _bonusXpGain = StatusLineViewModel.None;

    public double ProgressFraction => XpFraction;
    public string XpProgressSummary => XpText;
    public bool HasTreeBadge => HasUnspentTreePoints;
    public string TreeBadgeText => UnspentTreePointsText;

    protected override void OnRefresh(DateTime now)
    {
        var running = Cards.FirstOrDefault(c => c.IsActive);
        // Only the first active card is reported.
        XpGain = running is null ? ActivityLine() : new($"{running.DisplayName}: {running.ExperienceDisplay} XP per craft", true);
        var pouch = Game.Engine.GetEquippedPouch(Player, SkillId);
        // The bonus is shown as a percent with no decimals, so an XpBonus of 0.1 appears as +10
        // percent.
        BonusXpGain = pouch is null ? StatusLineViewModel.None : new($"👝 {ItemName(pouch.ItemId)}: +{pouch.XpBonus:P0} XP", true);
    }
}
