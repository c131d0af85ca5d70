/*
 * Immutable record pairing an item id with an upgrade kind and an integer amount.
 */
namespace Solretec.Core.Content.Models;

public record AccountUpgradeDef(string ItemId, AccountUpgradeKind Kind, int Amount);
