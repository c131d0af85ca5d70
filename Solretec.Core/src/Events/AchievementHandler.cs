/*
 * Turns game events into achievement unlocks by comparing the player's counters, or data carried
 * by the event, against every definition in the repository. The three combat handlers read a
 * lifetime counter from Player.Statistics.Combat and pass it to CheckThresholds. The skill and
 * quest handlers also require the definition's Target to equal the event's skill or quest id.
 * Every match goes through Unlock, which records the UTC time in Player.Progress and queues an
 * AchievementUnlockedEvent on Player.Events. GetProgress returns the value each handler compares
 * against a definition's threshold, without unlocking anything.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Events;

/// <summary>
/// Once-per-lifetime milestone unlocks — state-based: after each event, every milestone
/// achievement whose metric is satisfied by the player's current counters gets unlocked
/// if not already done. Milestones themselves (metric, target, threshold) come from the
/// definition repository; only the metric → counter mapping lives here, since each metric
/// reads a different statistics field.
/// </summary>
public sealed class AchievementHandler :
    IGameEventHandler<MonsterKilledEvent>,
    IGameEventHandler<PlayerDiedEvent>,
    IGameEventHandler<DamageDealtEvent>,
    IGameEventHandler<SkillXpGainedEvent>,
    IGameEventHandler<LevelUpEvent>,
    IGameEventHandler<QuestTurnedInEvent>
{
    /// <summary>
    /// Each handler scans the whole All list on every event, so the work per event grows with the
    /// number of definitions.
    /// </summary>
    private readonly IAchievementDefinitionRepository _definitions;

    public AchievementHandler(IAchievementDefinitionRepository definitions)
    {
        _definitions = definitions;
    }

    public void Handle(Player player, MonsterKilledEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        // The counter is read as it stands when this runs, so a kill recorded after the handler
        // only counts on a later event.
        CheckThresholds(player, AchievementMetric.MonstersKilled, player.Statistics.Combat.TotalMonstersKilled);
    }

    public void Handle(Player player, PlayerDiedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        CheckThresholds(player, AchievementMetric.PlayerDeaths, player.Statistics.Combat.PlayerDeaths);
    }

    public void Handle(Player player, DamageDealtEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        CheckThresholds(player, AchievementMetric.TotalDamageDealt, player.Statistics.Combat.TotalDamageDealt);
    }

    public void Handle(Player player, SkillXpGainedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        // This is the lifetime action count for the skill, not XP, and a missing key reads as 0.
        // For example, 250 actions meets thresholds 100 and 200 but not 500.
        long count = player.Statistics.SkillActionsById.GetValueOrDefault(e.SkillId);
        foreach (AchievementDef def in _definitions.All)
        {
            // Matching on Target limits this event to milestones for its own skill.
            if (def.Metric == AchievementMetric.SkillActionsPerformed
                && def.Target == e.SkillId
                && count >= def.Threshold)
            {
                Unlock(player, def.Id);
            }
        }
    }

    public void Handle(Player player, LevelUpEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        foreach (AchievementDef def in _definitions.All)
        {
            // Compares the level carried by the event rather than re-reading Player.Skills.
            if (def.Metric == AchievementMetric.SkillLevel
                && def.Target == e.SkillId
                && e.NewLevel >= def.Threshold)
            {
                Unlock(player, def.Id);
            }
        }
    }

    public void Handle(Player player, QuestTurnedInEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        foreach (AchievementDef def in _definitions.All)
        {
            // No threshold is checked: turning in the matching quest is the milestone itself,
            // which is why GetProgress reports 1 or 0 for this metric.
            if (def.Metric == AchievementMetric.QuestTurnedIn && def.Target == e.QuestId)
            {
                Unlock(player, def.Id);
            }
        }
    }

    /// <summary>
    /// Matches on metric alone and ignores Target. It unlocks every definition whose threshold is
    /// at or below current, so jumping from 40 to 120 kills unlocks the 50 and 100 milestones in a
    /// single pass.
    /// </summary>
    private void CheckThresholds(Player player, AchievementMetric metric, long current)
    {
        foreach (AchievementDef def in _definitions.All)
        {
            if (def.Metric == metric && current >= def.Threshold)
            {
                Unlock(player, def.Id);
            }
        }
    }

    /// <summary>
    /// Every handler rechecks all thresholds that are already met, so the ContainsKey guard is what
    /// stops a second AchievementUnlockedEvent and keeps the first timestamp.
    /// </summary>
    private static void Unlock(Player player, string achievementId)
    {
        if (player.Progress.UnlockedAchievements.ContainsKey(achievementId))
        {
            return;
        }

        player.Progress.UnlockedAchievements[achievementId] = DateTime.UtcNow;
        // The event only lands in the per-tick buffer; the game loop picks it up from there.
        player.Events.Add(new AchievementUnlockedEvent(player.Id, achievementId));
    }

    /// <summary>
    /// The player's current count for <paramref name="def"/>'s metric, the value its threshold is checked
    /// against (a turned-in quest counts 1).
    /// </summary>
    public static long GetProgress(Player player, AchievementDef def)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(def);

        // A skill with no entry reads as level 1 and a missing action count as 0. Target is
        // null-forgiven for the skill and quest metrics, so a null Target throws from the
        // dictionary lookup. Any other metric returns 0.
        return def.Metric switch
        {
            AchievementMetric.MonstersKilled => player.Statistics.Combat.TotalMonstersKilled,
            AchievementMetric.PlayerDeaths => player.Statistics.Combat.PlayerDeaths,
            AchievementMetric.TotalDamageDealt => player.Statistics.Combat.TotalDamageDealt,
            AchievementMetric.SkillActionsPerformed => player.Statistics.SkillActionsById.GetValueOrDefault(def.Target!),
            AchievementMetric.SkillLevel => player.Skills.All.GetValueOrDefault(def.Target!)?.Level ?? 1,
            AchievementMetric.QuestTurnedIn =>
                player.Progress.Quests.GetValueOrDefault(def.Target!)?.State == QuestState.TurnedIn ? 1 : 0,
            _ => 0
        };
    }
}
