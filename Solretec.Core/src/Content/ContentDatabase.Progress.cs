/*
 * Declares progression content: quests, achievements and skill tree nodes. Quests and achievements
 * refer to enemies, items, skills and other quests by string id. Most of the achievement list is
 * generated: a private table of skill ids and six display names expands into six achievements per
 * skill, and the hand-written combat and quest achievements follow. Static initialisers within one
 * file run in textual order, so SkillAchievementNameTable is filled before Achievements is built.
 * Moving it below Achievements would hand SelectMany a null source.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    /// <summary>
    /// Each objective pairs a QuestObjectiveType with a target id whose kind depends on the type:
    /// an enemy id for KillEnemy, an item id for CollectItem, a skill id for ReachSkillLevel and
    /// coins for HaveGold. Rewards use named arguments, so lost_shipment grants gold, a copper_axe
    /// and woodcutting XP, while rune_scholar omits Gold. Only rune_scholar passes a trailing list,
    /// which names lost_shipment.
    /// </summary>
    public static IReadOnlyList<QuestDef> Quests { get; } =
    [
        new("lost_shipment", "Lost Shipment", "Rats have chewed through the town's timber. Clear them out and replace the logs.",
            [
                new("lost_shipment_rats", QuestObjectiveType.KillEnemy, "field_rat", 5),
                new("lost_shipment_logs", QuestObjectiveType.CollectItem, "pine_logs", 10),
            ],
            new(Gold: 100, Items: [("copper_axe", 1)], SkillXp: [("woodcutting", 250)]),
            TimeSpan.FromMinutes(5)),
        new("rune_scholar", "Rune Scholar", "A travelling scholar will teach you to cast, for a fee and some proof of skill.",
            [
                new("rune_scholar_level", QuestObjectiveType.ReachSkillLevel, "runecrafting", 10),
                new("rune_scholar_gold", QuestObjectiveType.HaveGold, "coins", 500),
            ],
            new(Items: [("wind_rune", 100), ("pine_staff", 1)], SkillXp: [("magic", 1000)]),
            TimeSpan.FromMinutes(30),
            ["lost_shipment"]),
    ];

    /// <summary>
    /// Six names per skill, one per milestone of <see cref="SkillAchievementNames"/>.
    /// </summary>
    private static readonly (string SkillId, SkillAchievementNames Names)[] SkillAchievementNameTable =
    [
        ("attack", new("First Swing", "Practised Striker", "Relentless Striker", "Blade Adept", "Blade Master", "Blade Paragon")),
        ("strength", new("First Heave", "Iron Grip", "Mountain Mover", "Strongarm", "Titan's Arm", "Unbreakable")),
        ("defence", new("First Block", "Steady Guard", "Living Wall", "Shieldbearer", "Bulwark", "Impregnable")),
        ("hitpoints", new("First Wound", "Hardy", "Hard to Kill", "Thick-Skinned", "Enduring", "Undying")),
        ("prayer", new("First Offering", "Devout", "Pious Heart", "Acolyte", "High Priest", "Saintly")),
        ("ranged", new("First Shot", "Keen Eye", "Arrowstorm", "Marksman", "Sharpshooter", "Deadeye")),
        ("magic", new("First Spark", "Spellweaver", "Arcane Torrent", "Magus", "Archmage", "Astral Sage")),
        ("slayer", new("First Contract", "Monster Bane", "Beast Breaker", "Slayer", "Grim Hunter", "Nightmare's End")),
        ("thieving", new("First Pinch", "Light Fingers", "Shadow Purse", "Cutpurse", "Master Thief", "Phantom Hand")),
        ("woodcutting", new("First Chop", "Timber!", "Forest Feller", "Woodsman", "Lumberlord", "Heart of the Forest")),
        ("mining", new("First Strike", "Rockbreaker", "Deep Delver", "Prospector", "Mountain Heart", "Stone Sovereign")),
        ("fishing", new("First Catch", "Net Full", "Tide Reader", "Angler", "Sea Whisperer", "Lord of the Deep")),
        ("farming", new("First Harvest", "Green Thumb", "Bountiful Fields", "Grower", "Master Gardener", "Earthmother")),
        ("smithing", new("First Bar", "Anvil Regular", "Forgefire", "Smith", "Master Smith", "Forge Legend")),
        ("fletching", new("First Shaft", "Quiver Filler", "Arrow Factory", "Bowyer", "Master Fletcher", "Feather and String")),
        ("cooking", new("First Meal", "Line Cook", "Hearth Keeper", "Cook", "Master Chef", "Feast Maker")),
        ("firemaking", new("First Kindling", "Fire Starter", "Eternal Blaze", "Firekeeper", "Pyromancer", "Ember Heart")),
        ("crafting", new("First Craft", "Handy", "Artisan's Bench", "Crafter", "Master Artisan", "Maker of Wonders")),
        ("tailoring", new("First Stitch", "Needle and Thread", "Loom Runner", "Tailor", "Master Tailor", "Weaver of Legends")),
        ("alchemy", new("First Brew", "Bubbling Cauldron", "Philosopher's Shelf", "Alchemist", "Master Alchemist", "Elixir Sage")),
        ("runecrafting", new("First Rune", "Rune Binder", "Essence Flow", "Runesmith", "Rune Master", "Runic Ascendant")),
    ];

    /// <summary>
    /// SelectMany runs over the 21 rows of SkillAchievementNameTable and yields six achievements
    /// per skill in row order, 126 in all, followed by six fixed entries for 132 in total. For
    /// woodcutting, the generated ids are woodcutting_first_action, woodcutting_actions_1000,
    /// woodcutting_actions_10000 and woodcutting_level_50, _100 and _120, with targets 1, 1000,
    /// 10000, 50, 100 and 120. A repeated skill id in the table would therefore repeat achievement
    /// ids. Descriptions insert the raw lowercase skill id. Quest achievements target quest ids,
    /// while combat achievements pass no target id.
    /// </summary>
    public static IReadOnlyList<AchievementDef> Achievements { get; } =
    [
        .. SkillAchievementNameTable.SelectMany(s => new AchievementDef[]
        {
            new($"{s.SkillId}_first_action", s.Names.FirstAction, $"Perform your first {s.SkillId} action.",
                AchievementCategory.Skills, AchievementMetric.SkillActionsPerformed, 1, s.SkillId),
            new($"{s.SkillId}_actions_1000", s.Names.Actions1000, $"Perform 1,000 {s.SkillId} actions.",
                AchievementCategory.Skills, AchievementMetric.SkillActionsPerformed, 1000, s.SkillId),
            new($"{s.SkillId}_actions_10000", s.Names.Actions10000, $"Perform 10,000 {s.SkillId} actions.",
                AchievementCategory.Skills, AchievementMetric.SkillActionsPerformed, 10000, s.SkillId),
            new($"{s.SkillId}_level_50", s.Names.Level50, $"Reach level 50 in {s.SkillId}.",
                AchievementCategory.Skills, AchievementMetric.SkillLevel, 50, s.SkillId),
            new($"{s.SkillId}_level_100", s.Names.Level100, $"Reach level 100 in {s.SkillId}.",
                AchievementCategory.Skills, AchievementMetric.SkillLevel, 100, s.SkillId),
            new($"{s.SkillId}_level_120", s.Names.Level120, $"Reach level 120 in {s.SkillId}.",
                AchievementCategory.Skills, AchievementMetric.SkillLevel, 120, s.SkillId),
        }),
        new("monsters_killed_1", "First Blood", "Defeat your first monster.", AchievementCategory.Combat, AchievementMetric.MonstersKilled, 1),
        new("monsters_killed_1000", "Monster Hunter", "Defeat 1,000 monsters.", AchievementCategory.Combat, AchievementMetric.MonstersKilled, 1000),
        new("player_deaths_1", "Back on Your Feet", "Fall in battle once.", AchievementCategory.Combat, AchievementMetric.PlayerDeaths, 1),
        new("damage_dealt_10000", "Heavy Hitter", "Deal 10,000 damage in total.", AchievementCategory.Combat, AchievementMetric.TotalDamageDealt, 10000),
        new("quest_lost_shipment", "Timber Restored", "Complete Lost Shipment.", AchievementCategory.Quests, AchievementMetric.QuestTurnedIn, 1, "lost_shipment"),
        new("quest_rune_scholar", "Scholar's Pupil", "Complete Rune Scholar.", AchievementCategory.Quests, AchievementMetric.QuestTurnedIn, 1, "rune_scholar"),
    ];

    /// <summary>
    /// Each node names its skill, its branch and an integer equal to its depth in the
    /// RequiresNodeId chain. Roots have 1, nodes requiring a root have 2, and
    /// woodcutting_foragers_luck, which requires woodcutting_windfall, has 3. Every RequiresNodeId
    /// points to an earlier node of the same skill, so reading in order meets each prerequisite
    /// before its dependant. Roots carry a numeric bonus such as SpeedBonus 0.05, while every
    /// dependent node carries a SignatureAbility instead. Some nodes, such as
    /// mining_smelter_head_start, describe effects on another skill.
    /// </summary>
    public static IReadOnlyList<SkillTreeNodeDef> SkillTreeNodes { get; } =
    [
        new("woodcutting_swift_swing", "woodcutting", SkillTreeBranch.Speed, 1, "Swift Swing", "Cut 5% faster.", SpeedBonus: 0.05),
        new("woodcutting_windfall", "woodcutting", SkillTreeBranch.Yield, 2, "Windfall", "Sometimes a tree gives four times the logs.",
            RequiresNodeId: "woodcutting_swift_swing", SignatureAbility: SkillTreeSignatureAbility.Windfall),
        new("woodcutting_kindling_master", "woodcutting", SkillTreeBranch.Efficiency, 2, "Kindling Master", "Your fires burn longer and teach more.",
            RequiresNodeId: "woodcutting_swift_swing", SignatureAbility: SkillTreeSignatureAbility.KindlingMaster),
        new("woodcutting_foragers_luck", "woodcutting", SkillTreeBranch.Yield, 3, "Forager's Luck", "Sometimes find a few coins.",
            RequiresNodeId: "woodcutting_windfall", SignatureAbility: SkillTreeSignatureAbility.ForagersLuck),
        new("firemaking_steady_flame", "firemaking", SkillTreeBranch.Efficiency, 1, "Steady Flame", "Fires last 10% longer.", FireSecondsBonus: 0.10),
        new("firemaking_inferno", "firemaking", SkillTreeBranch.Yield, 2, "Inferno", "Sometimes a log burns four times as long.",
            RequiresNodeId: "firemaking_steady_flame", SignatureAbility: SkillTreeSignatureAbility.Inferno),
        new("mining_quick_pick", "mining", SkillTreeBranch.Speed, 1, "Quick Pick", "Mine 5% faster.", SpeedBonus: 0.05),
        new("mining_smelter_head_start", "mining", SkillTreeBranch.Efficiency, 2, "Smelter's Head Start", "Smithing is faster and teaches more.",
            RequiresNodeId: "mining_quick_pick", SignatureAbility: SkillTreeSignatureAbility.SmelterHeadStart),
        new("fishing_patient_cast", "fishing", SkillTreeBranch.Yield, 1, "Patient Cast", "5% more catches.", OutputChanceBonus: 0.05),
        new("fishing_chefs_head_start", "fishing", SkillTreeBranch.Efficiency, 2, "Chef's Head Start", "Cooking is faster and teaches more.",
            RequiresNodeId: "fishing_patient_cast", SignatureAbility: SkillTreeSignatureAbility.ChefsHeadStart),
        new("farming_green_thumb", "farming", SkillTreeBranch.Yield, 1, "Green Thumb", "5% more produce.", OutputChanceBonus: 0.05),
        new("farming_alchemist_head_start", "farming", SkillTreeBranch.Efficiency, 2, "Alchemist's Head Start", "Alchemy is faster and teaches more.",
            RequiresNodeId: "farming_green_thumb", SignatureAbility: SkillTreeSignatureAbility.AlchemistHeadStart),
        new("smithing_thrifty_hammer", "smithing", SkillTreeBranch.Efficiency, 1, "Thrifty Hammer", "5% chance to keep your bars.", InputSkipChance: 0.05),
        new("smithing_master_craftsman", "smithing", SkillTreeBranch.Yield, 2, "Master Craftsman", "Sometimes an action teaches twice as much.",
            RequiresNodeId: "smithing_thrifty_hammer", SignatureAbility: SkillTreeSignatureAbility.MasterCraftsman),
        new("thieving_light_fingers", "thieving", SkillTreeBranch.Speed, 1, "Light Fingers", "Steal 5% faster.", SpeedBonus: 0.05),
        new("thieving_silent_step", "thieving", SkillTreeBranch.Efficiency, 2, "Silent Step", "Get caught less often.",
            RequiresNodeId: "thieving_light_fingers", SignatureAbility: SkillTreeSignatureAbility.SilentStep),
    ];
}
