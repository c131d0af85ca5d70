namespace Solretec.Core.Content.Models;

/// <summary>
/// The line of a skill tree a node sits on.
/// </summary>
public enum SkillTreeBranch
{
    Speed,
    Yield,
    Efficiency
}
