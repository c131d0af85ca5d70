namespace Solretec.Core.Services;

/// <summary>
/// Total experience needed to reach a level of a skill, proficiency or companion.
/// </summary>
public interface IXpTableRepository
{
    long GetRequiredXp(string id, int level);
}
