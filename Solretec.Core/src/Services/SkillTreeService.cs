using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Each skill has a skill tree — <see cref="SkillTreeNodeDef"/>s in
/// <see cref="ContentDatabase.SkillTreeNodes"/> — where a player unlocks nodes by spending
/// skill points. Points come from the skill's level milestones (25/50/75/99/120/150/200 grant
/// 1/2/2/3/3/4/5 points) plus activity mastery: each of the skill's activities grants 1 point at
/// proficiency level 99 and 1 more at 120, capped at <see cref="MaxMasteryBonusPoints"/>.
/// Resetting the tree takes one <see cref="ResetScrollItemId"/> from the bag and refunds all points
/// by clearing unlocks. Earned points are recomputed from current levels on every read.
/// </summary>
public sealed class SkillTreeService
{
    /// <summary>Level milestones (25/50/75/99/120/150/200) and the skill points each grants.</summary>
    private static readonly int[] Milestones = { 25, 50, 75, 99, 120, 150, 200 };

    /// <summary>
    /// This table runs parallel to Milestones, index for index. Level 99 gives 1+2+2+3 = 8 points,
    /// and level 200 gives 20.
    /// </summary>
    private static readonly int[] Awards = { 1, 2, 2, 3, 3, 4, 5 };

    /// <summary>
    /// A single shared empty set is returned for skills without progress, and it must never be
    /// modified.
    /// </summary>
    private static readonly HashSet<string> EmptyIds = new();

    // Hard cap on activity-mastery bonus points granted (in total, across both mastery tiers).
    public const int MaxMasteryBonusPoints = 6;

    // Activity proficiency level that grants a skill-tree point: tier 1 at 99, tier 2 at 120.
    // +1 each; max 6 points from activity mastery.
    public const int MasteryBonusTierOne = 99;
    public const int MasteryBonusTierTwo = 120;

    /// <summary>The item a tree reset takes, one per reset (sold in the shop).</summary>
    public const string ResetScrollItemId = "tree_reset_scroll";

    private readonly Activities.IActivityDefinitionRepository _activities;
    private readonly IReadOnlyList<SkillTreeNodeDef> _nodes;
    private readonly InventoryService _inventory;

    public SkillTreeService(Activities.IActivityDefinitionRepository activities,
        IReadOnlyList<SkillTreeNodeDef>? nodes = null, InventoryService? inventory = null)
    {
        _activities = activities;
        _nodes = nodes ?? ContentDatabase.SkillTreeNodes;
        _inventory = inventory ?? new InventoryService();
    }

    /// <summary>Skill points the current level alone grants (independent of mastery).</summary>
    public static int GetSkillLevelPoints(int level)
    {
        int points = 0;
        // Milestones are cumulative: every threshold at or below the level adds its award.
        for (int i = 0; i < Milestones.Length; i++)
            if (level >= Milestones[i])
                points += Awards[i];
        return points;
    }

    /// <summary>
    /// Mastery points earned by the player's activities of <paramref name="skillId"/>: +1 each at
    /// proficiency level 99 (tier 1) and 120 (tier 2), capped at <see cref="MaxMasteryBonusPoints"/>.
    /// </summary>
    public int GetMasteryBonusPoints(Player player, string skillId)
    {
        ArgumentNullException.ThrowIfNull(player);
        int points = 0;
        foreach ((string activityId, ProficiencyProgress progress) in player.Proficiency)
        {
            // Once the cap is reached, no further activity lookups are made.
            if (points >= MaxMasteryBonusPoints) break;
            var activity = _activities.GetById(activityId);
            if (activity == null || activity.SkillId != skillId) continue;
            if (progress.Level >= MasteryBonusTierOne) points++;
            // The tier-two point is added only below the cap, so one activity never pushes the
            // total past it.
            if (points < MaxMasteryBonusPoints && progress.Level >= MasteryBonusTierTwo) points++;
        }
        return Math.Min(points, MaxMasteryBonusPoints);
    }

    public int GetEarnedPoints(Player player, string skillId)
    {
        ArgumentNullException.ThrowIfNull(player);
        // A skill with no entry is treated as level 1, which earns no level points.
        int level = player.Skills.All.TryGetValue(skillId, out SkillProgress? p) ? p.Level : 1;
        return GetSkillLevelPoints(level) + GetMasteryBonusPoints(player, skillId);
    }

    /// <summary>All of the skill's nodes, in definition order (for the tree UI).</summary>
    public IReadOnlyList<SkillTreeNodeDef> GetNodes(string skillId)
        => _nodes.Where(n => n.SkillId == skillId).ToList();

    private static HashSet<string> UnlockedIds(Player player, string skillId)
        => player.SkillTrees.TryGetValue(skillId, out SkillTreeProgress? p)
            ? p.UnlockedNodeIds : EmptyIds;

    public int GetSpentPoints(Player player, string skillId)
    {
        ArgumentNullException.ThrowIfNull(player);
        var unlocked = UnlockedIds(player, skillId);
        // With nothing unlocked the sum is 0, and the node scan is skipped.
        if (unlocked.Count == 0) return 0;
        // Unlocked ids that match no current node add no cost.
        return _nodes.Where(n => n.SkillId == skillId && unlocked.Contains(n.Id)).Sum(n => n.Cost);
    }

    public bool IsUnlocked(Player player, string skillId, string nodeId)
    {
        ArgumentNullException.ThrowIfNull(player);
        return UnlockedIds(player, skillId).Contains(nodeId);
    }

    /// <summary>A node is unlockable when it isn't already, its prerequisite is unlocked (if it has
    /// one), and the skill has enough unspent points.</summary>
    public bool CanUnlock(Player player, string skillId, string nodeId)
    {
        ArgumentNullException.ThrowIfNull(player);
        SkillTreeNodeDef? node = _nodes.FirstOrDefault(n => n.Id == nodeId && n.SkillId == skillId);
        if (node == null || IsUnlocked(player, skillId, nodeId)) return false;
        if (node.RequiresNodeId != null && !IsUnlocked(player, skillId, node.RequiresNodeId)) return false;
        // Earned points are recomputed on every call. If a level or proficiency drops, spent
        // points can end up higher than earned, and then nothing can be unlocked.
        return GetSpentPoints(player, skillId) + node.Cost <= GetEarnedPoints(player, skillId);
    }

    public bool Unlock(Player player, string skillId, string nodeId)
    {
        // CanUnlock throws on a null player, so that check also covers this method.
        if (!CanUnlock(player, skillId, nodeId)) return false;
        if (!player.SkillTrees.TryGetValue(skillId, out SkillTreeProgress? progress))
        {
            progress = new SkillTreeProgress();
            player.SkillTrees[skillId] = progress;
        }
        // The tree entry is created only after a successful check.
        progress.UnlockedNodeIds.Add(nodeId);
        return true;
    }

    /// <summary>Takes one Tree Reset Scroll and refunds all of the skill's node unlocks back to
    /// spendable points; without a scroll nothing changes and false is returned.</summary>
    public bool ResetTree(Player player, string skillId)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (!_inventory.RemoveItem(player, ResetScrollItemId, 1)) return false;
        // A skill with no tree entry is left untouched.
        if (player.SkillTrees.TryGetValue(skillId, out SkillTreeProgress? progress))
            progress.UnlockedNodeIds.Clear();
        return true;
    }

    /// <summary>True when the player has unlocked a node on <paramref name="skillId"/>'s tree whose
    /// signature ability is <paramref name="ability"/> (None always yields false).</summary>
    public bool HasSignatureAbility(Player player, string skillId, SkillTreeSignatureAbility ability)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (ability == SkillTreeSignatureAbility.None) return false;
        var unlocked = UnlockedIds(player, skillId);
        return unlocked.Count > 0 && _nodes.Any(n =>
            n.SkillId == skillId && n.SignatureAbility == ability && unlocked.Contains(n.Id));
    }

    /// <summary>
    /// Sum of the production modifiers from the skill's unlocked tree nodes.
    /// </summary>
    public SkillTreeProductionBonus GetProductionBonus(Player player, string skillId)
    {
        ArgumentNullException.ThrowIfNull(player);
        var unlocked = UnlockedIds(player, skillId);
        // With nothing unlocked, every modifier is zero.
        if (unlocked.Count == 0) return new SkillTreeProductionBonus(0, 0, 0, 0);

        double outputChance = 0, speed = 0, inputSkip = 0, fireSeconds = 0;
        foreach (SkillTreeNodeDef node in _nodes)
        {
            if (node.SkillId != skillId || !unlocked.Contains(node.Id)) continue;
            outputChance += node.OutputChanceBonus;
            speed += node.SpeedBonus;
            inputSkip += node.InputSkipChance;
            fireSeconds += node.FireSecondsBonus;
        }
        return new SkillTreeProductionBonus(outputChance, speed, inputSkip, fireSeconds);
    }
}
