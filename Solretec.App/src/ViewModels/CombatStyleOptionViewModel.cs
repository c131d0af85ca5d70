using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Combat;

namespace Solretec.App.ViewModels;

/// <summary>One "Combat style" chip: choosing it sets the style that fights train (CombatService.SetCombatStyle).</summary>
public sealed partial class CombatStyleOptionViewModel(PlayerCombatStyle style, string label, Action<PlayerCombatStyle> select) : ObservableObject
{
    public PlayerCombatStyle Style { get; } = style;
    public string Label { get; } = label;

    [ObservableProperty] private bool _isSelected;

    [RelayCommand]
    private void Select() => select(Style);
}
