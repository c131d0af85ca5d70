/*
 * Record that links a companion item to a skill, a base name and a find chance.
 */
namespace Solretec.Core.Content.Models;

public record CompanionDef(
    string ItemId,
    string SkillId,
    string BaseName,
    double FindChance)
{

}
