/*
 * Unlocked node ids for one skill tree; adding a duplicate id has no effect.
 */
namespace Solretec.Core.PlayerModel;

public sealed class SkillTreeProgress
{
    public HashSet<string> UnlockedNodeIds { get; set; } = new();
}
