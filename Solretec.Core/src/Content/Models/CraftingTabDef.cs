/*
 * Holds a crafting tab's id, display name, required level and groups.
 */
namespace Solretec.Core.Content.Models;

public record CraftingTabDef(
    string Id,
    string DisplayName,
    int RequiredLevel,
    IReadOnlyList<CraftingGroupDef> Groups);
