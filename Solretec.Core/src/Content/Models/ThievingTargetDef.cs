/*
 * Immutable record for a thieving target: level gate, XP and seconds per action, optional loot,
 * and defaulted catch chance and stun length.
 */
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public record ThievingTargetDef(
    string Id, string SkillId, string DisplayName,
    int RequiredLevel, int XpPerAction, double SecondsPerAction,
    Rarity Rarity, string Description = "", string? IconPath = null,
    IReadOnlyList<DropEntry>? LootTable = null,
    double CatchChance = 0.2, int StunSeconds = 5);
