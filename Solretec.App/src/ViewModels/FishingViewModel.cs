/*
 * Builds the Fishing page with one tab per fishing area from the content, each tab holding
 * activity cards for that area's fish. Every card is wired to the base page's Toggle and also
 * added to its Cards list. The first area starts selected, or none if the content lists no areas.
 * Each refresh rebuilds the tide line from the current tide and the time to the next change, then
 * has every tab recompute its unlock text with its bonus under that tide. Several base properties
 * are re-exposed under the names the view binds, and the Alias calls pair each one with its base
 * property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>The Fishing page: one tab per fishing area with its fish as node cards, and the tide line.</summary>
public sealed partial class FishingViewModel : SkillPageViewModel
{
    public FishingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "fishing", openSkillTree)
    {
        Areas = ContentDatabase.FishingAreas.Select(a => new FishingAreaTabViewModel(a, a.Fish.Select(f => new ActivityCardViewModel(game, f, Toggle)).ToList())).ToList();
        Cards.AddRange(Areas.SelectMany(a => a.Nodes));
        // This sets the backing field directly, before the first Refresh, so no change
        // notification is raised for it here.
        _selectedArea = Areas.FirstOrDefault();
        Alias(nameof(XpFraction), nameof(LevelProgress));
        Alias(nameof(HasUnspentTreePoints), nameof(HasUnspentSkillPoints));
        Alias(nameof(UnspentTreePoints), nameof(UnspentSkillPoints));
        Alias(nameof(ToolLine), nameof(ToolBonus));
        Alias(nameof(PotionLine), nameof(PotionBonus));
        Alias(nameof(CapeLine), nameof(CapeBonus));
        Refresh(Now);
    }

    public IReadOnlyList<FishingAreaTabViewModel> Areas { get; }
    [ObservableProperty] private FishingAreaTabViewModel? _selectedArea;
    [ObservableProperty] private StatusLineViewModel _tide = StatusLineViewModel.None;

    public double LevelProgress => XpFraction;
    public bool HasUnspentSkillPoints => HasUnspentTreePoints;
    public int UnspentSkillPoints => UnspentTreePoints;
    public StatusLineViewModel ToolBonus => ToolLine;
    public StatusLineViewModel PotionBonus => PotionLine;
    public StatusLineViewModel CapeBonus => CapeLine;

    protected override void OnRefresh(DateTime now)
    {
        // Any tide value other than high or low falls through to slack water.
        var tide = FishingTideService.GetCurrentTide(now) switch
        {
            FishingTide.HighTide => "High tide",
            FishingTide.LowTide => "Low tide",
            _ => "Slack water",
        };
        Tide = new($"🌊 {tide} · changes in {ActivityCardViewModel.FormatTime(FishingTideService.GetTimeUntilNextTide(now))}", true);
        foreach (var area in Areas)
            area.Refresh(now);
    }
}

/// <summary>One fishing area tab: its name (as <c>Area.Name</c>), unlock level and bonus under the current tide, its fish.</summary>
public sealed partial class FishingAreaTabViewModel(FishingAreaDef definition, IReadOnlyList<ActivityCardViewModel> nodes) : ObservableObject
{
    public FishingAreaTabViewModel Area => this;
    public string Name => definition.DisplayName;
    public IReadOnlyList<ActivityCardViewModel> Nodes { get; } = nodes;
    [ObservableProperty] private string _unlockText = "";

    public void Refresh(DateTime now)
    {
        // The bonus depends on the tide at now, so the text can change between refreshes without
        // any player action.
        var bonus = FishingTideService.ApplyTide(definition.Bonus, now);
        // Each positive bonus becomes a text part and every other bonus becomes null, which
        // OfType<string> drops. A speed bonus of 0.125 on its own gives "+12.5% speed".
        var parts = new[]
        {
            bonus.SpeedBonus > 0 ? $"+{bonus.SpeedBonus:P1} speed" : null,
            bonus.OutputChanceBonus > 0 ? $"+{bonus.OutputChanceBonus:P1} output chance" : null,
            bonus.XpBonus > 0 ? $"+{bonus.XpBonus:P1} XP" : null,
            bonus.UniqueChanceBonus > 0 ? $"+{bonus.UniqueChanceBonus:P1} unique catch" : null,
        }.OfType<string>().ToList();
        // With no positive bonus the text is just the level, for example "Unlocks at level 20".
        UnlockText = $"Unlocks at level {definition.RequiredLevel}" + (parts.Count > 0 ? " · " + string.Join(", ", parts) : "");
    }
}
