/*
 * Links a tool item to a skill with a required level and speed bonus.
 */
namespace Solretec.Core.Content.Models;

public record GatheringToolDef(string ItemId, string SkillId, int RequiredLevel, double SpeedBonus);
