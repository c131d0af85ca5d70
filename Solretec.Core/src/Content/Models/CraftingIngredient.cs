/*
 * Gives an ingredient's item id and quantity, plus optional tiers, which default to null.
 */
namespace Solretec.Core.Content.Models;

public record CraftingIngredient(
    string ItemId,
    int Quantity,
    IReadOnlyList<IngredientTier>? Tiers = null
);
