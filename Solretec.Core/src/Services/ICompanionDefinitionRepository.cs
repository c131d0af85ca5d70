/*
 * Companion definitions looked up either by their item id or by skill id.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface ICompanionDefinitionRepository
{
    CompanionDef? GetByItemId(string itemId);
    CompanionDef? GetBySkillId(string skillId);
}
