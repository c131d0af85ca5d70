/*
 * Groups cooking recipes under a named tab with its own level requirement.
 */
namespace Solretec.Core.Content.Models;

public record CookingTabDef(
    string Id,
    string DisplayName,
    int RequiredLevel,
    IReadOnlyList<CookingRecipeDef> Recipes
);
