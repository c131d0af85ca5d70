namespace Solretec.Core.Content.Models;

/// <summary>
/// What an account upgrade item grants.
/// </summary>
public enum AccountUpgradeKind
{
    InventorySlots,
    InventoryTab
}
