/*
 * Turns a character's catch-up result into the welcome-back lists: XP per skill, hunting contracts
 * per area, items per item with gold first, and herbs whose harvest a full bag blocked. All lists
 * are built once in the constructor; the Has flags only read their counts, and Continue calls back
 * to the window.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The welcome-back page: what the catch-up tick of a loaded character gained (skills, hunting contracts, gold among the items)
/// and the herbs whose harvest a full bag blocked. Continue goes to the game.
/// </summary>
public sealed partial class OfflineProgressViewModel : ViewModelBase
{
    private readonly Action _continue;

    public OfflineProgressViewModel(GameService game, OfflineCatchUp caughtUp, Action onContinue)
    {
        _continue = onContinue;
        var away = caughtUp.Away;
        // Uses the largest unit that fits: 155 minutes shows "2h 35m", under an hour shows minutes
        // and seconds such as "4m 12s", and under a minute shows whole seconds, never below 0.
        AwayDuration = away.TotalHours >= 1 ? $"{(int)away.TotalHours}h {away.Minutes}m"
            : away.TotalMinutes >= 1 ? $"{away.Minutes}m {away.Seconds}s"
            : $"{Math.Max(0, away.Seconds)}s";
        WasCapped = caughtUp.WasCapped;

        // A skill with no entry from before is compared against level 1 and 0 XP, and only skills
        // whose XP grew are listed.
        SkillGains = game.Player.Skills.All
            .Select(s => (s.Key, After: s.Value, Before: caughtUp.SkillsBefore.GetValueOrDefault(s.Key, (Level: 1, Experience: 0L))))
            .Where(s => s.After.Experience > s.Before.Experience)
            .Select(s => new OfflineSkillGainItemViewModel(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.Key),
                s.Before.Level, s.After.Level, s.After.Experience - s.Before.Experience))
            .ToList();
        // Each completed contract adds its area id once, so three ids of the same area show as
        // "×3" under that area's name.
        CombatGains = caughtUp.Collector.CompletedHuntingContractAreaIds
            .GroupBy(id => id)
            .Select(g => new OfflineHuntingContractItemViewModel(
                ContentDatabase.Areas.FirstOrDefault(a => a.Id == g.Key)?.DisplayName ?? g.Key, g.Count()))
            .ToList();
        var items = caughtUp.Collector.Gains
            .GroupBy(g => g.ItemId)
            .Select(g => new OfflineGainItemViewModel(game.ItemDefinitions.GetById(g.Key)?.DisplayName ?? g.Key, g.Sum(x => (long)x.Amount)));
        var gold = caughtUp.Collector.TotalGold;
        // Gold is listed first, and only when it is above zero.
        ItemGains = (gold > 0 ? items.Prepend(new OfflineGainItemViewModel("Gold", gold)) : items).ToList();
        var herbs = new FarmingDefinitionRepository();
        TimerBlocks = caughtUp.Collector.BlockedHerbIds.Select(id => herbs.GetById(id)?.DisplayName ?? id).ToList();
    }

    public string AwayDuration { get; }
    public bool WasCapped { get; }
    public IReadOnlyList<OfflineSkillGainItemViewModel> SkillGains { get; }
    public IReadOnlyList<OfflineHuntingContractItemViewModel> CombatGains { get; }
    public IReadOnlyList<OfflineGainItemViewModel> ItemGains { get; }
    public IReadOnlyList<string> TimerBlocks { get; }

    public bool HasSkillGains => SkillGains.Count > 0;
    public bool HasCombatGains => CombatGains.Count > 0;
    public bool HasItemGains => ItemGains.Count > 0;
    public bool HasTimerBlock => TimerBlocks.Count > 0;
    public bool HasAwayProgress => HasSkillGains || HasCombatGains || HasItemGains;
    public bool HasNoAwayProgress => !HasAwayProgress && !HasTimerBlock;

    [RelayCommand]
    private void Continue() => _continue();
}
