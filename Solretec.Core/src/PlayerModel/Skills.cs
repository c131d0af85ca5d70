/*
 * Maps skill id to progress; GetProgress treats a missing skill as level 1.
 */
namespace Solretec.Core.PlayerModel;

public sealed class Skills
{
    public Dictionary<string, SkillProgress> All { get; set; } = new();
}
