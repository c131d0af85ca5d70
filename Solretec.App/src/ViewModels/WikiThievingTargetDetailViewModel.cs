/*
 * Wraps a thieving target definition for its page; most values read the definition on each access.
 * The HP lost on capture comes from ThievingCaughtHandler.HealthDrain, applied to the target's
 * required level.
 */
using Avalonia.Media;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;

namespace Solretec.App.ViewModels;

/// <summary>A thieving target's wiki page: catch chance, stun, damage on capture and loot.</summary>
public sealed class WikiThievingTargetDetailViewModel(ThievingTargetDef def)
{
    public ThievingTargetDef Def { get; } = def;
    public IImage? Image => null;
    public string Name => Def.DisplayName;
    public int RequiredLevel => Def.RequiredLevel;
    public string KindLabel => Def.Rarity.ToString();
    public string Description => Def.Description;
    /// <summary>
    /// The chance is a fraction, so 0.3 shows as "30%".
    /// </summary>
    public string CatchChancePercent => $"{Def.CatchChance:0%}";
    public string CatchChanceDescription => "";
    public string StunInfo => $"{Def.StunSeconds} s";
    public string CaptureDamageInfo => $"{ThievingCaughtHandler.HealthDrain(Def.RequiredLevel)} HP";
    /// <summary>
    /// A null loot table gives an empty drop list, which hides the drops section.
    /// </summary>
    public IReadOnlyList<DropEntryViewModel> Drops { get; } = WikiViewModel.Drops(def.LootTable ?? []);
    public bool HasDrops => Drops.Count > 0;
}
