/*
 * Immutable record linking a pouch item to one skill id, with a maximum charge count and an XP
 * bonus.
 */
namespace Solretec.Core.Content.Models;

public record PouchDef(
    string ItemId,
    string SkillId,
    int MaxCharges,
    double XpBonus);
