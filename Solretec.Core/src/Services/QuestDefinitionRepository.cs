/*
 * Serves quest definitions from the static content database, indexed by id once per instance for
 * fast lookups.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.Content;

namespace Solretec.Core.Services;

public sealed class QuestDefinitionRepository : IQuestDefinitionRepository
{
    /// <summary>
    /// ToDictionary throws when two quests share an id, so construction fails on duplicates.
    /// </summary>
    private readonly Dictionary<string, QuestDef> _index =
        ContentDatabase.Quests.ToDictionary(q => q.Id);

    public IReadOnlyList<QuestDef> All => ContentDatabase.Quests;
    /// <summary>
    /// Unknown ids give null rather than throwing.
    /// </summary>
    public QuestDef? GetById(string questId) => _index.GetValueOrDefault(questId);
}
