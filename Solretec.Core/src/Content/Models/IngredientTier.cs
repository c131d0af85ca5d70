/*
 * Pairs an ingredient tier's item id with its output quantity.
 */
namespace Solretec.Core.Content.Models;

public record IngredientTier(
    string ItemId,
    int OutputQuantity
);
