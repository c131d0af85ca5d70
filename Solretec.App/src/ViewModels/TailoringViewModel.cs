/*
 * Builds the Tailoring page with the same tab builder Crafting uses and toggles its cards through
 * the base page. The base header properties are exposed under the names TailoringView binds, and
 * aliases raise those names whenever the base values change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Tailoring page: tabs of titled groups, as Crafting, under TailoringView's names.</summary>
public sealed partial class TailoringViewModel : SkillPageViewModel
{
    public TailoringViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "tailoring", openSkillTree)
    {
        Tabs = CraftingViewModel.Build(game, ContentDatabase.TailoringTabs, Toggle);
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        // FirstOrDefault leaves no tab selected when there are no tailoring tabs.
        _selectedTab = Tabs.FirstOrDefault();
        Alias(nameof(XpFraction), nameof(Progress));
        Alias(nameof(XpText), nameof(XpLabel));
        Alias(nameof(CapeLine), nameof(PrimaryBonus));
        Alias(nameof(PotionLine), nameof(SecondaryBonus));
        Refresh(Now);
    }

    public IReadOnlyList<CraftingTabViewModel> Tabs { get; }
    [ObservableProperty] private CraftingTabViewModel? _selectedTab;

    /// <summary>The craft running, or why the last one stopped.</summary>
    [ObservableProperty] private StatusLineViewModel _activity = StatusLineViewModel.None;

    public double Progress => XpFraction;
    public string XpLabel => XpText;
    public StatusLineViewModel PrimaryBonus => CapeLine;
    public StatusLineViewModel SecondaryBonus => PotionLine;

    /// <summary>
    /// Recomputed on every refresh. A stop reason wins over the first active card, so the line
    /// follows the base header's state.
    /// </summary>
    protected override void OnRefresh(DateTime now) => Activity = ActivityLine();
}
