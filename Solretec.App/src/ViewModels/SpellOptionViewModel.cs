using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>
/// One spell of the Combat page's loadout: a click makes it the spell Magic casts (CombatService.SetSelectedSpell).
/// A spell above the Magic level is locked; one whose runes the bag lacks can't be cast now.
/// </summary>
public sealed partial class SpellOptionViewModel(SpellDef spell, string runeText, Action<SpellDef> cast) : ObservableObject
{
    public SpellDef Definition { get; } = spell;
    public string DisplayName => Definition.DisplayName ?? Definition.Id;
    public string Tooltip { get; } = $"Magic {spell.RequiredLevel} · {runeText} a cast";
    public IImage? Icon => null;

    [ObservableProperty] private bool _isActive;
    [ObservableProperty] private bool _canCast;
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(CastCommand))]
    private bool _isLocked;

    [RelayCommand(CanExecute = nameof(IsUnlocked))]
    private void Cast() => cast(Definition);

    private bool IsUnlocked() => !IsLocked;
}
