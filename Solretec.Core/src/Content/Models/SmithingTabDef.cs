namespace Solretec.Core.Content.Models;

/// <summary>
/// One tab on the smithing panel. Tabs split the item list into
/// categories (Bronze, Steel, Tools, Armour); each tab has its own
/// level gate.
///
/// Order of tabs in the array is the order the UI shows them.
/// </summary>
public record SmithingTabDef(
    string Id,
    string DisplayName,
    int RequiredLevel,
    IReadOnlyList<SmithingItemDef> Items
);
