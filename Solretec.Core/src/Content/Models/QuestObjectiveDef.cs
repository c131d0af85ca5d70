namespace Solretec.Core.Content.Models;

/// <summary>
/// One measurable thing a quest is checking.
/// </summary>
/// <param name="Id">Stable id within the quest. Used as the dictionary key in
/// <see cref="Quests.QuestProgressState.ObjectiveProgress"/>. kebab-case, prefixed by the quest id.</param>
/// <param name="Type">What kind of thing is being checked.</param>
/// <param name="TargetId">
/// Item id, skill id, or enemy id depending on <paramref name="Type"/>:
/// <list type="bullet">
///   <item>GatherItem → item id (e.g. "scrap-metal")</item>
///   <item>CraftItem → item id (e.g. "sword")</item>
///   <item>ReachSkillLevel → skill id (e.g. "smithing")</item>
///   <item>MercyMissAgainst → enemy id (e.g. "buzzing-bee")</item>
/// </list>
/// </param>
/// <param name="RequiredCount">Threshold to mark the objective complete.</param>
public record QuestObjectiveDef(
    string Id,
    QuestObjectiveType Type,
    string TargetId,
    int RequiredCount);
