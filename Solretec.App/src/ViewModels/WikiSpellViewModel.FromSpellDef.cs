/*
 * Builds a spell's page and its magic-page card from the definition. The display name falls back
 * to the id when it is missing. The rune cost goes through the shared ingredient formatter, and
 * Cost joins those ingredient labels.
 */
using Avalonia.Media;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>The spell's page and its card on the magic page, from its <see cref="SpellDef"/>.</summary>
public partial class WikiSpellViewModel
{
    public WikiSpellViewModel(SpellDef def)
    {
        Def = def;
        Name = def.DisplayName ?? def.Id;
        Description = def.Description ?? "";
        Ingredients = WikiViewModel.Ingredients(def.RuneCost.Select(r => (r.ItemId, r.Quantity)));
    }

    public SpellDef Def { get; }
    public string Id => Def.Id;
    public IImage? Icon => null;
    public int MagicLevel => Def.RequiredLevel;
    /// <summary>
    /// Shows at most two decimals: 1.5 shows as "×1.5" and 2 as "×2".
    /// </summary>
    public string DamageMultiplier => $"×{Def.DamageMultiplier:0.##}";
    public IReadOnlyList<IngredientViewModel> Ingredients { get; }
    public string Cost => string.Join(", ", Ingredients.Select(i => i.Name));
    public string Category => $"Magic {MagicLevel}";
    public string Tier => DamageMultiplier;
}
