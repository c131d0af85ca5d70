/*
 * One proficiency section of an item page, set once through init properties. The unique-roll part
 * shows when either its current bonuses or its possible bonuses hold an entry. The milestones have
 * their own separate flag.
 */
namespace Solretec.App.ViewModels;

/// <summary>The proficiency section of an item page (milestones and the unique roll).</summary>
public sealed class WikiProficiencyBlockViewModel
{
    public string ProficiencyTitle { get; init; } = "";
    public IReadOnlyList<WikiStatBonusViewModel> ProficiencyMilestones { get; init; } = [];
    public bool HasProficiencyMilestones => ProficiencyMilestones.Count > 0;
    public IReadOnlyList<WikiStatBonusViewModel> UniqueRollBonuses { get; init; } = [];
    public bool HasUniqueRoll => UniqueRollBonuses.Count > 0 || UniqueRollPossibleBonuses.Count > 0;
    public string UniqueRollNote { get; init; } = "";
    public IReadOnlyList<WikiStatBonusViewModel> UniqueRollPossibleBonuses { get; init; } = [];
}
