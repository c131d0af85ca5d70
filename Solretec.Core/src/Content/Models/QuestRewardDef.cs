using System;
using System.Collections.Generic;

namespace Solretec.Core.Content.Models;

/// <summary>
/// What completing a quest grants. Each component is independently optional
/// (a quest can pay gold, drop items, or be purely story-driven).
/// </summary>
/// <param name="Gold">Credits granted on completion. Null/zero means
/// no gold reward.</param>
/// <param name="Items">Item drops on completion, expressed as
/// <c>(itemId, quantity)</c> pairs.</param>
/// <param name="SkillXp">Per-skill XP grants on completion, expressed as
/// <c>(skillId, xp)</c> pairs.</param>
public record QuestRewardDef(
    long? Gold = null,
    IReadOnlyList<(string ItemId, int Quantity)>? Items = null,
    IReadOnlyList<(string SkillId, long Xp)>? SkillXp = null);

/// <summary>
/// A quest as authored in content. <see cref="Objectives"/> is the ordered
/// list of things the player must accomplish to complete it; runtime
/// status is not part of this definition.
/// </summary>
public record QuestDef(
    string Id,
    string DisplayName,
    string Description,
    IReadOnlyList<QuestObjectiveDef> Objectives,
    QuestRewardDef Reward,
    TimeSpan Duration,
    IReadOnlyList<string>? RequiredQuestIds = null);
