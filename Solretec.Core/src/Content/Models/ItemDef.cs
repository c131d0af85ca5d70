/*
 * Defines an item; Description, Location, DetailIconPath and BasePrice are optional, with
 * BasePrice defaulting to 10.
 */
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

public record ItemDef(string Id, string DisplayName, Rarity Rarity, ItemCategory Category, string IconPath, string Tooltip, string Description = "", string? Location = null, string? DetailIconPath = null, int BasePrice = 10);
