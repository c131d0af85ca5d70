/*
 * Groups fletching item definitions under one named tab with a required level.
 */
namespace Solretec.Core.Content.Models;

public record FletchingTabDef(string Id, string DisplayName, int RequiredLevel, IReadOnlyList<FletchingItemDef> Items);
