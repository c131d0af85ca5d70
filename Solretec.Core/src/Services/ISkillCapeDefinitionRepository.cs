/*
 * Skill cape definition lookup keyed by item id; the result is nullable.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface ISkillCapeDefinitionRepository
{
    SkillCapeDef? GetByItemId(string itemId);
}
