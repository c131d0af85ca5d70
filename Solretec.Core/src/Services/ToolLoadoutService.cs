using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Puts a gathering tool from the bag into the player's <see cref="Player.ToolLoadout"/> for its skill; the
/// tool it replaces goes back into the bag.
/// </summary>
public sealed class ToolLoadoutService
{
    private readonly IGatheringToolDefinitionRepository _tools;
    private readonly InventoryService _inventory;

    public ToolLoadoutService(IGatheringToolDefinitionRepository tools, InventoryService inventory)
    {
        _tools = tools;
        _inventory = inventory;
    }

    public static bool MeetsLevelRequirement(Player player, Content.Models.GatheringToolDef tool)
        => (player.Skills.All.TryGetValue(tool.SkillId, out var sp) ? sp.Level : 1) >= tool.RequiredLevel;

    /// <summary>
    /// Returns false and changes nothing when the item is no tool, the skill level is too low, the bag
    /// doesn't hold it, or the replaced tool has no room in the bag.
    /// </summary>
    public bool Equip(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);
        var tool = _tools.GetByItemId(itemId);
        if (tool is null || !MeetsLevelRequirement(player, tool) || !_inventory.RemoveItem(player, itemId, 1))
            return false;

        if (player.ToolLoadout.GetValueOrDefault(tool.SkillId) is { } previous)
        {
            if (!_inventory.HasSpaceFor(player, previous))
            {
                _inventory.AddItem(player, itemId, 1);
                return false;
            }
            _inventory.AddItem(player, previous, 1);
        }

        player.ToolLoadout[tool.SkillId] = itemId;
        return true;
    }
}
