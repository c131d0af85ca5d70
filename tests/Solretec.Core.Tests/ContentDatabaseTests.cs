/*
 * Checks the static content tables for consistency: every repository builds, activity and skill
 * tree ids are unique, and each id one table names in another resolves. Activities() flattens
 * every activity table into one sequence of IActivityDefinition. Check and CheckSlot add each bad
 * reference to one list as a labelled string. A single Assert.Empty at the end then reports all
 * failures together rather than stopping at the first.
 */
using Solretec.Core.Activities;
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Tests;

public class ContentDatabaseTests
{
    /// <summary>
    /// The skill ids content may name; skill references are checked against this fixed set rather
    /// than against a content table.
    /// </summary>
    private static readonly HashSet<string> SkillIds =
    [
        "attack", "strength", "defence", "hitpoints", "prayer", "ranged", "magic", "slayer", "thieving", "woodcutting",
        "mining", "fishing", "farming", "smithing", "fletching", "cooking", "firemaking", "crafting", "tailoring",
        "alchemy", "runecrafting",
    ];

    /// <summary>
    /// The first table is cast to the interface so Concat accepts the other definition types.
    /// Nested tabs, groups and fishing areas are flattened with SelectMany.
    /// </summary>
    private static IEnumerable<IActivityDefinition> Activities() =>
        ContentDatabase.MiningNodes.Cast<IActivityDefinition>()
            .Concat(ContentDatabase.WoodcuttingTrees)
            .Concat(ContentDatabase.FarmingHerbs)
            .Concat(ContentDatabase.SmeltingRecipes)
            .Concat(ContentDatabase.FiremakingLogs)
            .Concat(ContentDatabase.PrayerBones)
            .Concat(ContentDatabase.FishingAreas.SelectMany(a => a.Fish))
            .Concat(ContentDatabase.SmithingTabs.SelectMany(t => t.Items))
            .Concat(ContentDatabase.FletchingTabs.SelectMany(t => t.Items))
            .Concat(ContentDatabase.RunecraftingTabs.SelectMany(t => t.Runes))
            .Concat(ContentDatabase.CookingTabs.SelectMany(t => t.Recipes))
            .Concat(ContentDatabase.AlchemyTabs.SelectMany(t => t.Potions))
            .Concat(ContentDatabase.CraftingTabs.Concat(ContentDatabase.TailoringTabs)
                .SelectMany(t => t.Groups).SelectMany(g => g.Items));

    [Fact]
    public void EveryRepositoryBuildsAndEveryIdThatOneListNamesInAnotherExists()
    {
        // Each repository indexes its list with ToDictionary, which throws on a duplicate id.
        _ = new ItemDefinitionRepository();
        _ = new EquipmentDefinitionRepository();
        _ = new ConsumableDefinitionRepository();
        _ = new PotionEffectRepository();
        _ = new CosmeticDefinitionRepository();
        _ = new AccountUpgradeDefinitionRepository();
        _ = new AutoEatTierDefinitionRepository();
        _ = new MythicWeaponEffectDefinitionRepository();
        _ = new SkillCapeDefinitionRepository();
        _ = new GatheringToolDefinitionRepository();
        _ = new CompanionDefinitionRepository();
        _ = new EnemyDefinitionRepository();
        _ = new SpellDefinitionRepository();
        _ = new QuestDefinitionRepository();
        _ = new AchievementDefinitionRepository();
        _ = new ThievingDefinitionRepository();
        _ = new FarmingDefinitionRepository();
        _ = new PrayerDefinitionRepository();
        _ = new PouchDefinitionRepository();
        _ = new FishingAreaRepository();

        // ActivityDefinitionRepository keeps the first of two equal ids silently, and the activity and
        // thieving systems share State.CurrentActivityId, so these ids must be unique together.
        var activityIds = Activities().Select(a => a.Id).Concat(ContentDatabase.ThievingTargets.Select(t => t.Id));
        // Groups the ids and keeps the keys that appear more than once, so a failure names the
        // duplicated ids.
        Assert.Empty(activityIds.GroupBy(id => id).Where(g => g.Count() > 1).Select(g => g.Key));
        Assert.Empty(ContentDatabase.SkillTreeNodes.GroupBy(n => n.Id).Where(g => g.Count() > 1).Select(g => g.Key));

        var items = ContentDatabase.Items.Select(i => i.Id).ToHashSet();
        var enemies = ContentDatabase.Enemies.Select(e => e.Id).ToHashSet();
        var quests = ContentDatabase.Quests.Select(q => q.Id).ToHashSet();
        var nodes = ContentDatabase.SkillTreeNodes.Select(n => n.Id).ToHashSet();
        var wardTiers = ContentDatabase.PrayerWardTiers.Select(t => t.Tier).ToHashSet();
        // A dictionary rather than a set, because CheckSlot also reads each item's slot;
        // ToDictionary also throws on a duplicate equipment item id.
        var equipment = ContentDatabase.EquipmentDefs.ToDictionary(e => e.ItemId);
        var dangling = new List<string>();
        // A null id counts as dangling, and each bad id is labelled with its list, for example
        // "quest q1 objective o2: null".
        void Check(string list, IEnumerable<string?> ids, ISet<string> known) =>
            dangling.AddRange(ids.Where(id => id is null || !known.Contains(id)).Select(id => $"{list}: {id ?? "null"}"));
        // Flags an id that is not equipment at all, where GetValueOrDefault gives null, as well as
        // one in the wrong slot.
        void CheckSlot(string list, IEnumerable<string> ids, EquipmentSlot slot) =>
            dangling.AddRange(ids.Where(id => equipment.GetValueOrDefault(id)?.Slot != slot).Select(id => $"{list} ({slot}): {id}"));

        foreach (var activity in Activities())
        {
            Check($"activity {activity.Id} inputs", activity.Inputs.Select(i => i.ItemId), items);
            Check($"activity {activity.Id} outputs", activity.Outputs.Select(o => o.ItemId), items);
            // The single skill id is wrapped in a collection expression so that Check can be
            // reused.
            Check($"activity {activity.Id} skill", [activity.SkillId], SkillIds);
        }
        // Ingredients and Tiers may be null, hence the empty fallbacks.
        Check("fletching tiers", ContentDatabase.FletchingTabs.SelectMany(t => t.Items)
            .SelectMany(i => i.Ingredients ?? []).SelectMany(i => i.Tiers ?? []).Select(t => t.ItemId), items);
        foreach (var target in ContentDatabase.ThievingTargets)
            Check($"thieving {target.Id}", (target.LootTable ?? []).Select(d => d.ItemId).Append(target.SkillId), items.Union(SkillIds).ToHashSet());
        foreach (var enemy in ContentDatabase.Enemies)
            Check($"enemy {enemy.Id} drops", enemy.AlwaysDrops.Concat(enemy.LootTable).Select(d => d.ItemId), items);
        foreach (var area in ContentDatabase.Areas)
            Check($"area {area.Id} enemies", area.SpawnTable.Select(s => s.MobId).Append(area.HuntingTargetEnemyId), enemies);
        Check("spell runes", ContentDatabase.Spells.SelectMany(s => s.RuneCost).Select(c => c.ItemId), items);
        foreach (var quest in ContentDatabase.Quests)
        {
            foreach (var objective in quest.Objectives)
            {
                // An objective's TargetId is an enemy, a skill or an item depending on its type;
                // every other type is checked as an item.
                var known = objective.Type switch
                {
                    QuestObjectiveType.KillEnemy => enemies,
                    QuestObjectiveType.ReachSkillLevel => SkillIds,
                    _ => items,
                };
                Check($"quest {quest.Id} objective {objective.Id}", [objective.TargetId], known);
            }
            // A quest's prerequisites must name existing quests; a null list counts as none.
            Check($"quest {quest.Id} requirements", quest.RequiredQuestIds ?? [], quests);
            Check($"quest {quest.Id} reward items", (quest.Reward.Items ?? []).Select(i => i.ItemId), items);
            Check($"quest {quest.Id} reward xp", (quest.Reward.SkillXp ?? []).Select(x => x.SkillId), SkillIds);
        }
        foreach (var achievement in ContentDatabase.Achievements)
        {
            // Only these three metrics have their targets checked; targets under other metrics are
            // not looked at.
            if (achievement.Metric is AchievementMetric.SkillActionsPerformed or AchievementMetric.SkillLevel)
                Check($"achievement {achievement.Id}", [achievement.Target], SkillIds);
            else if (achievement.Metric == AchievementMetric.QuestTurnedIn)
                Check($"achievement {achievement.Id}", [achievement.Target], quests);
        }
        Check("skill tree skills", ContentDatabase.SkillTreeNodes.Select(n => n.SkillId), SkillIds);
        // Nodes with no prerequisite are filtered out first, so their null does not count as
        // dangling.
        Check("skill tree requirements", ContentDatabase.SkillTreeNodes.Where(n => n.RequiresNodeId is not null).Select(n => n.RequiresNodeId), nodes);

        Check("equipment", equipment.Keys, items);
        Check("consumables", ContentDatabase.Consumables.Select(c => c.ItemId), items);
        Check("potions", ContentDatabase.PotionEffects.Select(p => p.ItemId), items);
        // A ward tier of 0 or less means none, while a positive tier must exist among
        // PrayerWardTiers.
        dangling.AddRange(ContentDatabase.PotionEffects.Where(p => p.PrayerWardTier > 0 && !wardTiers.Contains(p.PrayerWardTier))
            .Select(p => $"potion {p.ItemId} ward tier: {p.PrayerWardTier}"));
        Check("cosmetics", ContentDatabase.Cosmetics.Select(c => c.ItemId), items);
        Check("account upgrades", ContentDatabase.AccountUpgrades.Select(u => u.ItemId), items);
        Check("auto-eat tiers", ContentDatabase.AutoEatTiers.Select(t => t.ItemId), items);
        Check("gathering tools", ContentDatabase.GatheringTools.Select(t => t.ItemId), items);
        Check("gathering tool skills", ContentDatabase.GatheringTools.Select(t => t.SkillId), SkillIds);
        Check("cape skills", ContentDatabase.SkillCapes.SelectMany(c => c.SkillIds), SkillIds);
        Check("companion skills", ContentDatabase.Companions.Select(c => c.SkillId), SkillIds);
        Check("pouch skills", ContentDatabase.Pouches.Select(p => p.SkillId), SkillIds);
        // Items with a set role must also be equipment in the matching slot; a skill cape, for
        // example, must be a Cloak.
        CheckSlot("skill capes", ContentDatabase.SkillCapes.Select(c => c.ItemId), EquipmentSlot.Cloak);
        CheckSlot("companions", ContentDatabase.Companions.Select(c => c.ItemId), EquipmentSlot.Pet);
        CheckSlot("pouches", ContentDatabase.Pouches.Select(p => p.ItemId), EquipmentSlot.Ammo);
        CheckSlot("mythic weapons", ContentDatabase.MythicWeaponEffects.Select(m => m.ItemId), EquipmentSlot.Weapon);
        // Every weapon must fit one combat style by its id's suffix.
        dangling.AddRange(equipment.Values.Where(e => e.Slot == EquipmentSlot.Weapon
                && !Enum.GetValues<PlayerCombatStyle>().Any(s => CombatStyleWeaponRules.Matches(s, e.ItemId)))
            .Select(e => $"weapon suffix: {e.ItemId}"));

        // All collected problems fail together here, each string naming its list and the offending
        // id.
        Assert.Empty(dangling);
    }
}
