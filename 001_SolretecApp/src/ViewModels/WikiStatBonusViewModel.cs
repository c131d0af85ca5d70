using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One stat bonus of an item as a label/value row ("Attack Power", "+4").</summary>
public sealed class WikiStatBonusViewModel(string label, string value)
{
    public string Label { get; } = label;
    public string Value { get; } = value;

    public static WikiStatBonusViewModel From(EquipmentStatBonus bonus) => new(
        string.Concat(bonus.Stat.ToString().Select((c, i) => i > 0 && char.IsUpper(c) ? " " + c : c.ToString())),
        bonus.Operation == ModifierOperation.PercentAdditive || bonus.Stat == StatType.CritChance ? $"{bonus.Value:+0.#%;-0.#%}" : $"{bonus.Value:+0.##;-0.##}");
}
