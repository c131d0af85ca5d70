/*
 * A skill's level and XP; a new entry starts at level 1 and unlocked.
 */
namespace Solretec.Core.PlayerModel;

public sealed class SkillProgress
{
    public int Level { get; set; } = 1;
    public long Experience { get; set; }
    public bool Unlocked { get; set; } = true;
}
