using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Přidává zkušenosti do dovedností hráče a publikuje <see cref="LevelUpEvent"/> pro každou překročenou
/// hranici levelu — udržuje level dovednosti v souladu s jejím celkovým XP.
/// </summary>
public sealed class SkillService
{
    private readonly IXpTableRepository _xpTable;

    public SkillService(IXpTableRepository xpTable)
    {
        _xpTable = xpTable;
    }

    /// <summary>
    /// Přidá <paramref name="xp"/> (navýšené o aktivní XP boost) k celkovému XP dovednosti <paramref name="skillId"/>
    /// a zvyšuje level, dokud nové XP přesahuje požadavek dalšího levelu.
    /// </summary>
    public void AddExperience(Player player, string skillId, long xp, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (!player.Skills.All.TryGetValue(skillId, out SkillProgress? progress))
        {
            // A skill with no entry starts from a fresh SkillProgress and gets its entry here.
            progress = new SkillProgress();
            player.Skills.All[skillId] = progress;
        }

        // The boost applies only while XpBoostUntil is strictly later than now. With 100 xp and a
        // bonus of 0.5 the gain is 150; the fractional part is truncated.
        if (player.State.XpBoostUntil > now)
            xp += (long)(xp * player.State.XpBoostBonus);

        progress.Experience += xp;
        player.Events.Add(new SkillXpGainedEvent(player.Id, skillId));

        // Jeden přírůstek XP může překročit více levelů najednou, proto `while`.
        while (progress.Experience >= _xpTable.GetRequiredXp(skillId, progress.Level + 1))
        {
            progress.Level++;
            player.Events.Add(new LevelUpEvent(player.Id, skillId, progress.Level));
        }
    }

    /// <summary>
    /// Srovná levely v <see cref="Player.Skills"/> s celkovým <see cref="SkillProgress.Experience"/> hráče —
    /// level sníží i zvýší podle XP tabulky, bez publikování událostí.
    /// </summary>
    public void ReconcileAllLevels(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        foreach ((string skillId, SkillProgress progress) in player.Skills.All)
        {
            // Levels are first lowered while XP is below the current level's requirement, then
            // raised. Level never drops below 1.
            while (progress.Level > 1 && progress.Experience < _xpTable.GetRequiredXp(skillId, progress.Level))
                progress.Level--;
            while (progress.Experience >= _xpTable.GetRequiredXp(skillId, progress.Level + 1))
                progress.Level++;
        }
    }
}
