using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>One combat skill in the Combat page's header: its level and the share of the way to the next.</summary>
public sealed partial class CombatSkillBarViewModel(string skillId) : ObservableObject
{
    public string SkillId { get; } = skillId;
    public string Name { get; } = ToolSlotViewModel.SkillName(skillId);

    [ObservableProperty] private int _level = 1;
    [ObservableProperty] private double _xpFraction;
}
