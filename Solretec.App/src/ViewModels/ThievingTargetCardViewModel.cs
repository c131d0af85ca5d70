/*
 * Holds one pickpocket target's fixed id, name, required level and XP per steal. It also holds the
 * state ThievingViewModel.OnRefresh rewrites on each refresh: whether the target runs, its
 * duration line, its catch chance and its stun countdown.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>One pickpocket target; <see cref="Target"/> is its id, the page's SelectTargetCommand parameter.</summary>
public sealed partial class ThievingTargetCardViewModel(string target, string name, int level, int xp) : ObservableObject
{
    public string Target { get; } = target;
    public string Name { get; } = name;
    public int Level { get; } = level;
    public int Xp { get; } = xp;
    [ObservableProperty] private bool _isActive;
    [ObservableProperty] private string? _cooldownText;
    [ObservableProperty] private string _subLabel = "";
    [ObservableProperty] private double _catchChancePercent;
}
