/*
 * Achievement definitions: the full list, plus a nullable lookup by id.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IAchievementDefinitionRepository
{
    IReadOnlyList<AchievementDef> All { get; }
    AchievementDef? GetById(string achievementId);
}
