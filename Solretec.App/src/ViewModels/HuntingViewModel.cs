using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Hunting page: the Hunting level, and one card per area that has a contract target. Contracts are
/// HuntingService's (start takes the bait, stop, auto-renew); kills and completion are CombatSystem's.
/// </summary>
public sealed class HuntingViewModel : SkillPageViewModel
{
    public HuntingViewModel(GameService game) : base(game, "hunting", null)
    {
        Areas = ContentDatabase.Areas
            .Where(a => a.HuntingTargetEnemyId is not null)
            .Select(a => new HuntingAreaCardViewModel(game, a, () => Refresh(Now)))
            .ToList();
        Alias(nameof(Level), nameof(LevelText));
        Alias(nameof(XpFraction), nameof(LevelFraction));
        Refresh(Now);
    }

    public IReadOnlyList<HuntingAreaCardViewModel> Areas { get; }

    public string LevelText => Level.ToString();
    public double LevelFraction => XpFraction;

    protected override void OnRefresh(DateTime now)
    {
        foreach (var area in Areas)
            area.Refresh();
    }
}
