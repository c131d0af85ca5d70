using Avalonia.Media;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>The Gear page's hover card: an equipped item's name, rarity, bonuses and, for a unique, its rolled bonuses.</summary>
public sealed class GearHoverItemViewModel(string itemId, ItemDef? item, EquipmentDef? def, UniqueItemInstance? unique)
{
    public string Name { get; } = item?.DisplayName ?? itemId;
    public string Glyph => Name[..1];
    public bool ShowGlyph => true;
    public IImage? Icon => null;
    public bool HasIcon => false;
    public IBrush? RarityBrush { get; } = item is null ? null : GearViewModel.RarityBrush(item.Rarity);
    public string RarityLabel { get; } = item?.Rarity.ToString() ?? "";
    public bool HasUniqueRoll => unique is not null;
    public IReadOnlyList<WikiStatBonusViewModel> Bonuses { get; } = (def?.StatBonuses ?? []).Select(Bonus).ToList();
    public IReadOnlyList<WikiStatBonusViewModel> UniqueBonuses { get; } = (unique?.Bonuses ?? []).Select(Bonus).ToList();
    public bool HasBonuses => Bonuses.Count > 0;

    // "AttackPower" reads "Attack Power"; percentages (and crit chance, a fraction) read "+5%".
    private static WikiStatBonusViewModel Bonus(EquipmentStatBonus bonus) => new(
        string.Concat(bonus.Stat.ToString().Select((c, i) => i > 0 && char.IsUpper(c) ? " " + c : c.ToString())),
        bonus.Operation == ModifierOperation.PercentAdditive || bonus.Stat == StatType.CritChance ? $"{bonus.Value:+0.#%;-0.#%}" : $"{bonus.Value:+0.##;-0.##}");
}
