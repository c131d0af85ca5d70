namespace Solretec.Core.PlayerModel;

/// <summary>
/// Level and experience of a single proficiency.
/// </summary>
public sealed class ProficiencyProgress
{
    /// <summary>
    /// Starts at level 1 with zero experience, like SkillProgress.
    /// </summary>
    public int Level { get; set; } = 1;
    public long Experience { get; set; }
}
