/*
 * Quest definitions: the full list, plus a nullable lookup by quest id.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IQuestDefinitionRepository
{
    IReadOnlyList<QuestDef> All { get; }
    QuestDef? GetById(string questId);
}
