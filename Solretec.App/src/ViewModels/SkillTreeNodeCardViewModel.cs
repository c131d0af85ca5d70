/*
 * Wraps one skill tree node definition for display and turns the prerequisite's name into a
 * Requires line. Unlock is forwarded to the owning tree page, which calls the Core and then resets
 * IsUnlocked and IsAvailable on every card.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>One node of a skill tree. The view binds <c>Node.Name</c> and <c>Node.Description</c>: Node is the card itself.</summary>
public sealed partial class SkillTreeNodeCardViewModel(SkillTreeNodeDef def, string? requiresName, SkillTreeViewModel owner) : ObservableObject
{
    public SkillTreeNodeDef Def { get; } = def;
    public SkillTreeNodeCardViewModel Node => this;
    public string Name => Def.DisplayName;
    public string Description => Def.Description;
    /// <summary>
    /// Only a cost of exactly 1 is singular, so a cost of 0 reads "0 pts".
    /// </summary>
    public string CostLabel => Def.Cost == 1 ? "1 pt" : $"{Def.Cost} pts";
    public string? RequirementText { get; } = requiresName is null ? null : $"Requires {requiresName}";

    [ObservableProperty] private bool _isAvailable;
    [ObservableProperty] private bool _isUnlocked;

    [RelayCommand]
    private void Unlock() => owner.Unlock(Def);
}
