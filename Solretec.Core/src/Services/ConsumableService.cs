using Solretec.Core.Combat;
using Solretec.Core.PlayerModel;
using System;

namespace Solretec.Core.Services;

/// <summary>
/// Consumes a healing consumable: heals a fixed HP amount and starts the "Use Item" action
/// cooldown. The healing is capped at the player's *current* max HP, re-read here through
/// <see cref="CombatStatsCalculator"/> on every call — never cached — so a Hitpoints level-up
/// or an equipment change raises the cap on the very next consume.
/// </summary>
public sealed class ConsumableService
{
    public static readonly TimeSpan ConsumeCooldown = TimeSpan.FromSeconds(3);

    private readonly IConsumableDefinitionRepository _definitions;
    private readonly InventoryService _inventory;
    private readonly CombatStatsCalculator _calculator = new();

    public ConsumableService(IConsumableDefinitionRepository definitions, InventoryService inventory)
    {
        _definitions = definitions;
        _inventory = inventory;
    }

    /// <summary>
    /// Consumes one unit of <paramref name="itemId"/> from the player's inventory, healing
    /// <see cref="ConsumableDef.HealAmount"/> HP (capped at the player's current max HP) and
    /// restarting the action cooldown. Returns false — and leaves the player untouched — if the
    /// item has no consumable definition, the action cooldown is still running, the player is
    /// already at full HP (nothing to gain), or the item isn't actually in their inventory.
    /// </summary>
    public bool TryConsumeItem(Player player, string itemId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var def = _definitions.GetById(itemId);
        if (def is null) return false;
        // The cooldown ends exactly at NextConsumeAt: a call with now equal to it succeeds.
        if (now < player.Combat.NextConsumeAt) return false;

        // Cap = the player's current max HP, derived on every call — never a cached
        // Player field, so a Hitpoints level-up or a gear change raises this cap on the
        // very next consume.
        var hitpointsLevel = player.Skills.All.TryGetValue("hitpoints", out var hp) ? hp.Level : 1;
        var effective = _calculator.Calculate(player.CombatStats, hitpointsLevel, now);
        // Full-HP refusal comes before RemoveItem, so no item is spent when healing would gain
        // nothing.
        if (player.Combat.CurrentHealth >= effective.Health) return false;

        // Removal is the last check that can fail, so HP and cooldown change only after one unit
        // has really been taken.
        if (!_inventory.RemoveItem(player, itemId, 1)) return false;

        // Example: max 50, current 45, heal 20 gives 50, not 65.
        player.Combat.CurrentHealth = Math.Min(effective.Health,
            player.Combat.CurrentHealth + def.HealAmount);
        // The cooldown restarts from the consume time passed in, not from the previous
        // NextConsumeAt.
        player.Combat.NextConsumeAt = now + ConsumeCooldown;
        return true;
    }
}
