/*
 * Bundles crafting item definitions under a single header string.
 */
namespace Solretec.Core.Content.Models;

public record CraftingGroupDef(
    string Header,
    IReadOnlyList<CraftingItemDef> Items
);
