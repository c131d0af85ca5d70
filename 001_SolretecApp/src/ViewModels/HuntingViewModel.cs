using System.Collections.ObjectModel;
using Solretec.Core.Content;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Hunting page: the Hunting level, and one card per area that has a contract target. Contracts are
/// HuntingService's (start takes the bait, stop, auto-renew); kills and completion are CombatSystem's.
/// </summary>
public sealed partial class HuntingViewModel : ViewModelBase
{
    private const string SkillId = "hunting";
    private static readonly XpTableRepository XpTable = new();

    private readonly GameService _game;

    public HuntingViewModel(GameService game)
    {
        _game = game;
        Areas = new(ContentDatabase.Areas
            .Where(a => a.HuntingTargetEnemyId is not null)
            .Select(a => new HuntingAreaCardViewModel(game, a, Refresh)));
        game.Updated += Refresh;
        Refresh();
    }

    public ObservableCollection<HuntingAreaCardViewModel> Areas { get; }

    public string LevelText { get; private set; } = "";
    public double LevelFraction { get; private set; }
    public string XpText { get; private set; } = "";

    internal void Refresh()
    {
        var skill = _game.Player.Skills.All.GetValueOrDefault(SkillId) ?? new SkillProgress();
        long floor = XpTable.GetRequiredXp(SkillId, skill.Level);
        long next = XpTable.GetRequiredXp(SkillId, skill.Level + 1);
        LevelText = skill.Level.ToString();
        LevelFraction = (double)(skill.Experience - floor) / (next - floor);
        XpText = $"{skill.Experience:N0} / {next:N0} XP";
        OnPropertyChanged(string.Empty);
        foreach (var area in Areas)
            area.Refresh();
    }
}
