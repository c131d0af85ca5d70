/*
 * Turns published game events into running totals on the player's statistics record, and on kills
 * also into zone progress. The handler keeps no state of its own: each method writes straight into
 * the player passed in, so delivering the same event twice counts it twice. Per-id counters use
 * TryGetValue followed by assignment, which lets a missing key start from zero. Kill handling
 * looks up enemy and area definitions in ContentDatabase by id. Timestamps come from
 * DateTime.UtcNow when the event is handled.
 */
using Solretec.Core.Activities;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Events;

/// <summary>
/// Keeps long-running per-player counters up to date from published game events.
/// </summary>
public sealed class StatisticsHandler :
    IGameEventHandler<ItemGainedEvent>,
    IGameEventHandler<ActivityProgressedEvent>,
    IGameEventHandler<SkillXpGainedEvent>,
    IGameEventHandler<LevelUpEvent>,
    IGameEventHandler<OfflineProgressCappedEvent>,
    // Combat and economy.
    IGameEventHandler<MonsterKilledEvent>,
    IGameEventHandler<DamageDealtEvent>,
    IGameEventHandler<DamageTakenEvent>,
    IGameEventHandler<PlayerDiedEvent>,
    IGameEventHandler<GoldGainedEvent>,
    IGameEventHandler<GoldSpentEvent>,
    IGameEventHandler<ItemBoughtEvent>,
    IGameEventHandler<ItemSoldEvent>,
    // Thieving.
    IGameEventHandler<ThievingSucceededEvent>,
    IGameEventHandler<ThievingCaughtEvent>,
    // Hunting and achievements.
    IGameEventHandler<AchievementUnlockedEvent>,
    IGameEventHandler<HuntingContractCompletedEvent>
{
    // ---- Economy ---------------------------------------------------------
    public void Handle(Player player, GoldGainedEvent e)
    {
        // Both arguments are checked before any counter changes, so a null argument never leaves a
        // partial update behind.
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        player.Statistics.Economy.TotalGoldEarned += e.Amount;
    }

    public void Handle(Player player, GoldSpentEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        player.Statistics.Economy.TotalGoldSpent += e.Amount;
    }

    public void Handle(Player player, ItemBoughtEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        player.Statistics.Economy.ItemsBoughtFromMarket += e.Amount;
        // A reset scroll purchase is counted twice: once in the general bought total and once in
        // its own counter. Buying 3 scrolls adds 3 to each.
        if (e.ItemId == SkillTreeService.ResetScrollItemId)
            player.Statistics.Economy.TreeResetScrollsPurchased += e.Amount;
    }

    public void Handle(Player player, ItemSoldEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        player.Statistics.Economy.ItemsSoldToMarket += e.Amount;
    }

    public void Handle(Player player, SkillXpGainedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        // TryGetValue leaves existing at zero when the skill id is absent, so the first event
        // stores 1. Each event counts as one action, whatever XP it carries.
        player.Statistics.SkillActionsById.TryGetValue(e.SkillId, out var existing);
        player.Statistics.SkillActionsById[e.SkillId] = existing + 1;
    }

    public void Handle(Player player, ItemGainedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        // Only items from the gathering source count toward gathered items.
        if (e.Source != "gathering") return;

        // Amounts are summed per item, so gaining 5 of an item and then 2 more stores 7.
        player.Statistics.Gathering.ItemsGatheredByItemId.TryGetValue(e.ItemId, out var existing);
        player.Statistics.Gathering.ItemsGatheredByItemId[e.ItemId] = existing + e.Amount;
    }

    public void Handle(Player player, ActivityProgressedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        // Any category other than Gathering falls to the else branch and is counted as crafting,
        // with Actions used as the number of items crafted.
        if (e.Category == ActivityCategory.Gathering)
        {
            player.Statistics.Gathering.TotalActionsPerformed += e.Actions;
            // The key is the event's ActivityId.
            player.Statistics.Gathering.ActionsBySkillId.TryGetValue(e.ActivityId, out var existing);
            player.Statistics.Gathering.ActionsBySkillId[e.ActivityId] = existing + e.Actions;
        }
        else
        {
            player.Statistics.Crafting.TotalItemsCrafted += e.Actions;
            player.Statistics.Crafting.ItemsCraftedByRecipeId.TryGetValue(e.ActivityId, out var existing);
            player.Statistics.Crafting.ItemsCraftedByRecipeId[e.ActivityId] = existing + e.Actions;
        }
    }

    public void Handle(Player player, LevelUpEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        // The event itself is unused, so only the player is null-checked. The timestamp records
        // when the event was handled, in UTC.
        player.Statistics.General.TotalLevelUps++;
        player.Statistics.General.LastLevelUpAt = DateTime.UtcNow;
    }

    public void Handle(Player player, OfflineProgressCappedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        // The event's GrantedElapsed value is added to the claimed total.
        player.Statistics.General.TotalOfflineTimeClaimed += e.GrantedElapsed;
    }

    /// <summary>
    /// Per-monster combat record. Also marks the current area as unlocked and tracks the
    /// deepest zone reached.
    /// </summary>
    public void Handle(Player player, MonsterKilledEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        player.Statistics.Combat.TotalMonstersKilled++;
        player.Statistics.Combat.MonstersKilledByMonsterId.TryGetValue(e.EnemyId, out var existing);
        player.Statistics.Combat.MonstersKilledByMonsterId[e.EnemyId] = existing + 1;

        // Enemies are found by a linear search. An unknown enemy id still counts toward the kill
        // totals above, but never as a boss.
        var def = ContentDatabase.Enemies.FirstOrDefault(en => en.Id == e.EnemyId);
        if (def is not null && def.IsDungeonBoss)
            player.Statistics.Combat.BossesKilled++;

        var areaId = player.Combat.CurrentAreaId;
        // Kills made while no current area is set stop here and leave zone progress untouched.
        if (areaId is null) return;

        player.Progress.UnlockedZones.Add(areaId);

        // "Deepest" means the area with the highest recommended combat level, not whichever
        // area was most recently killed in.
        var area = ContentDatabase.Areas.FirstOrDefault(a => a.Id == areaId);
        // If DeepestZoneReached is unset or names no known area, currentDeepest is null and any
        // known current area takes its place.
        var currentDeepest = ContentDatabase.Areas.FirstOrDefault(a => a.Id == player.Progress.DeepestZoneReached);

        // The comparison is strictly greater-than. If the deepest area has level 20, a kill in
        // another level-20 area leaves it unchanged, while a kill in a level-25 area replaces it.
        if (area is not null &&
            (currentDeepest is null || area.RecommendedCombatLevel > currentDeepest.RecommendedCombatLevel))
        {
            player.Progress.DeepestZoneReached = areaId;
        }
    }

    // ---- Combat ----------------------------------------------------------

    public void Handle(Player player, DamageDealtEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        var c = player.Statistics.Combat;
        c.TotalDamageDealt += e.Damage;
        // The highest single hit is tracked both overall and per enemy.
        if (e.Damage > c.HighestSingleHitDealt) c.HighestSingleHitDealt = e.Damage;
        c.DamageDealtByEnemyId.TryGetValue(e.EnemyId, out var vBy);
        c.DamageDealtByEnemyId[e.EnemyId] = vBy + e.Damage;
        c.HighestHitDealtByEnemyId.TryGetValue(e.EnemyId, out var vHigh);
        // vHigh defaults to zero for a new enemy, so the first positive hit is stored. A hit of
        // zero or less on a new enemy adds no entry to this map.
        if (e.Damage > vHigh) c.HighestHitDealtByEnemyId[e.EnemyId] = e.Damage;
    }

    public void Handle(Player player, DamageTakenEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        var c = player.Statistics.Combat;
        c.TotalDamageTaken += e.Damage;
        if (e.Damage > c.HighestSingleHitTaken) c.HighestSingleHitTaken = e.Damage;
        // Taken damage is totalled per enemy, but unlike dealt damage it keeps no per-enemy
        // highest hit.
        c.DamageTakenByEnemyId.TryGetValue(e.EnemyId, out var v);
        c.DamageTakenByEnemyId[e.EnemyId] = v + e.Damage;
    }

    public void Handle(Player player, PlayerDiedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Only the death count changes, so the event is not null-checked.
        player.Statistics.Combat.PlayerDeaths++;
    }

    // ---- Thieving -------------------------------------------------------

    public void Handle(Player player, ThievingSucceededEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        var t = player.Statistics.Thieving;
        t.SuccessfulAttempts++;
        // This uses the same zero-default pattern, so the first success against a target stores 1.
        t.SuccessfulAttemptsByTargetId.TryGetValue(e.TargetId, out var v);
        t.SuccessfulAttemptsByTargetId[e.TargetId] = v + 1;
    }

    public void Handle(Player player, ThievingCaughtEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Catches are counted only as an overall total, with no per-target breakdown, and they
        // leave the success counters unchanged.
        player.Statistics.Thieving.TimesCaught++;
    }

    // ---- Hunting and achievements ---------------------------------------

    public void Handle(Player player, HuntingContractCompletedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        // Only the count is kept here. The contract's area id is not recorded.
        player.Statistics.Hunting.ContractsCompleted++;
    }

    public void Handle(Player player, AchievementUnlockedEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);
        // Only the most recent achievement is kept: each unlock overwrites both the id and the
        // time.
        player.Statistics.General.LastAchievementUnlockedId = e.AchievementId;
        player.Statistics.General.LastAchievementUnlockedAt = DateTime.UtcNow;
    }
}
