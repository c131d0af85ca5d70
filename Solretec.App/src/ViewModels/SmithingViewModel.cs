/*
 * Builds the Smithing page from two sources: a smelting tab made from the smelting recipes, and
 * one tab per metal from the smithing tabs. Every card toggles through the base page's Toggle. The
 * cards of all tabs go into the shared Cards list, so the base Refresh updates them. The Alias
 * calls make the view's own header names raise change notifications together with their base
 * properties.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Smithing page: a smelting tab (ore to bars) and one tab per metal (bars to gear).</summary>
public sealed partial class SmithingViewModel : SkillPageViewModel
{
    public SmithingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "smithing", openSkillTree)
    {
        Tabs =
        [
            new SmeltingTabViewModel("Smelting", ContentDatabase.SmeltingRecipes.Select(r => new ActivityCardViewModel(game, r, Toggle)).ToList()),
            .. ContentDatabase.SmithingTabs.Select(t => new SmithingMetalTabViewModel(t.DisplayName, t.Items.Select(i => new ActivityCardViewModel(game, i, Toggle)).ToList())),
        ];
        Cards.AddRange(Tabs.SelectMany(t => t.Cards));
        _selectedTab = Tabs[0];
        Alias(nameof(XpFraction), nameof(LevelProgress));
        Alias(nameof(CapeLine), nameof(CapeBadge));
        Alias(nameof(PotionLine), nameof(BoostBadge));
        // Runs after Cards and the aliases are set, so the first refresh fills every card and its
        // notifications reach the aliased names.
        Refresh(Now);
    }

    public IReadOnlyList<SmithingTabViewModelBase> Tabs { get; }
    [ObservableProperty] private SmithingTabViewModelBase? _selectedTab;

    public double LevelProgress => XpFraction;
    public bool IsTreeAvailable => HasSkillTree;
    public ICommand OpenTreeCommand => OpenSkillTreeCommand;
    public StatusLineViewModel CapeBadge => CapeLine;
    public StatusLineViewModel BoostBadge => PotionLine;
}
