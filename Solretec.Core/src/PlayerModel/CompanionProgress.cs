namespace Solretec.Core.PlayerModel;

/// <summary>
/// Level and experience of one companion. Starts at level 1, like SkillProgress.
/// </summary>
public sealed class CompanionProgress
{
    public int Level { get; set; } = 1;
    public long Experience { get; set; }
}
