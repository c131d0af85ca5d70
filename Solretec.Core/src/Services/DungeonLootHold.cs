using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using System;

namespace Solretec.Core.Services;

/// <summary>
/// Manages the dungeon's HOLD lifecycle: loot earned during a run sits in
/// <see cref="CombatState.PendingLoot"/>/<see cref="CombatState.PendingGold"/> rather than going
/// to the inventory, until the player resolves the hold — Claim (delivers, honoring the
/// inventory cap's overflow rule) or Discard (drops them).
/// </summary>
public static class DungeonLootHold
{
    /// <summary>
    /// Arms the hold and resets the pending loot and gold to empty, so nothing is carried over
    /// from a previous hold.
    /// </summary>
    public static void Begin(Player player)
    {
        // Begin wipes any earlier pending loot and gold, so calling it during an active hold drops
        // whatever was held.
        ArgumentNullException.ThrowIfNull(player);

        player.Combat.IsHoldingLoot = true;
        player.Combat.PendingLoot.Clear();
        player.Combat.PendingGold = 0;
    }

    /// <summary>Deletes the held loot and gold outright and ends the hold.</summary>
    public static void Discard(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        // Discard never touches inventory or wallet; pending loot and gold are simply lost.
        player.Combat.IsHoldingLoot = false;
        player.Combat.PendingLoot.Clear();
        player.Combat.PendingGold = 0;
    }

    /// <summary>
    /// Delivers held gold (emitting one combined GoldGainedEvent, if any) and each held stack —
    /// through <see cref="InventoryService.HasSpaceFor"/>/<see cref="InventoryService.AddItem"/>/
    /// <see cref="InventoryService.AddToOverflow"/>, emitting one ItemGainedEvent or
    /// ItemOverflowedEvent per stack — then ends the hold.
    /// </summary>
    public static void Claim(Player player, InventoryService inventory, WalletService wallet)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(inventory);
        ArgumentNullException.ThrowIfNull(wallet);

        // Zero pending gold emits no GoldGainedEvent.
        if (player.Combat.PendingGold > 0)
        {
            wallet.AddGold(player, player.Combat.PendingGold);
            player.Events.Add(new GoldGainedEvent(player.Id, player.Combat.PendingGold, "combat"));
        }

        foreach (var stack in player.Combat.PendingLoot)
        {
            // Space is checked per stack, so earlier stacks can fill the inventory and push later
            // ones into overflow; no stack is dropped.
            if (inventory.HasSpaceFor(player, stack.ItemId))
            {
                inventory.AddItem(player, stack.ItemId, stack.Amount);
                player.Events.Add(new ItemGainedEvent(player.Id, stack.ItemId, stack.Amount, "combat"));
            }
            else
            {
                inventory.AddToOverflow(player, stack.ItemId, stack.Amount);
                player.Events.Add(new ItemOverflowedEvent(player.Id, stack.ItemId, stack.Amount, "combat"));
            }
        }

        // Clearing after the loop keeps PendingLoot unmodified while it is iterated, and stops a
        // second Claim from paying again.
        player.Combat.IsHoldingLoot = false;
        player.Combat.PendingLoot.Clear();
        player.Combat.PendingGold = 0;
    }
}
