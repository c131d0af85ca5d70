/*
 * Shows one enemy in the Bestiary. Refresh decides from the combat statistics whether the player
 * has met it and sets the opacity and status text to match. The icon members are fixed, so every
 * entry shows as having no icon.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One enemy of the Bestiary: met once the player has fought it (dealt or taken damage, or killed it).</summary>
public sealed partial class BestiaryEntryViewModel(EnemyDef def) : ObservableObject
{
    public string Name { get; } = def.DisplayName;
    public int CombatLevel { get; } = def.CombatLevel;
    public IImage? Icon => null;
    public bool HasIcon => false;
    public bool HasNoIcon => true;

    [ObservableProperty] private bool _isMet;
    [ObservableProperty] private double _cardOpacity;
    [ObservableProperty] private string _statusText = "";

    internal void Refresh(CombatStatistics stats)
    {
        // An enemy never killed gives 0, so a met but unkilled enemy reads "0 killed".
        var kills = stats.MonstersKilledByMonsterId.GetValueOrDefault(def.Id);
        IsMet = kills > 0 || stats.DamageDealtByEnemyId.ContainsKey(def.Id) || stats.DamageTakenByEnemyId.ContainsKey(def.Id);
        CardOpacity = IsMet ? 1 : 0.4;
        StatusText = IsMet ? $"{kills:N0} killed" : "Undiscovered";
    }
}
