/*
 * Serves achievement definitions from ContentDatabase and indexes them by Id when the repository
 * is built. GetById is therefore one dictionary lookup, and it returns null for unknown ids.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public sealed class AchievementDefinitionRepository : IAchievementDefinitionRepository
{
    private readonly Dictionary<string, AchievementDef> _index =
        ContentDatabase.Achievements.ToDictionary(a => a.Id);

    public IReadOnlyList<AchievementDef> All => ContentDatabase.Achievements;

    public AchievementDef? GetById(string achievementId) =>
        _index.TryGetValue(achievementId, out AchievementDef? a) ? a : null;
}
