using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

/// <summary>
/// Drinks the player's selected potions while the player is in combat.
/// </summary>
public sealed class AutoPotionSystem : IGameSystem
{
    private readonly PotionService _potions;
    private readonly InventoryService _inventory;

    public AutoPotionSystem(PotionService potions, InventoryService inventory)
    {
        _potions = potions;
        _inventory = inventory;
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var state = player.AutoPotion;
        if (!state.Enabled)
        {
            return;
        }

        // Returning here leaves the notified set untouched, so pending notices survive leaving
        // combat.
        if (!player.Combat.IsInCombat)
        {
            return;
        }

        // From AutoEat tier 3 on, drink the active preset's potions (falling back to the first
        // preset, or to no potions when there are no presets). Below tier 3, the AutoPotion
        // widget's own selection is used.
        IReadOnlyList<string> potionsToUse;
        if (player.AutoEat.OwnedTier >= 3)
        {
            var activePreset = player.AutoEat.Presets.FirstOrDefault(p =>
                  player.AutoEat.ActivePresetId is { } activeId && p.Id == activeId)
                  ?? player.AutoEat.Presets.FirstOrDefault();
            potionsToUse = activePreset?.PotionItemIds ?? new List<string>();
        }
        else
        {
            potionsToUse = state.SelectedItemIds;
        }

        foreach (var itemId in potionsToUse)
        {
            // A boost with no ExpiresAt counts as active forever, so that potion is not drunk
            // again while the modifier stays.
            var anyActiveBoost = player.CombatStats.Modifiers.Any(m =>
                m.SourceType == StatModifierSource.Potion &&
                m.SourceId == itemId &&
                (m.ExpiresAt is null || m.ExpiresAt.Value > now));
            if (anyActiveBoost)
            {
                // Seeing the boost re-arms the out-of-stock notice for this potion.
                state.OutOfStockNotifiedItemIds.Remove(itemId);
                continue;
            }

            if (!_inventory.HasAtLeast(player, itemId, 1))
            {
                // The event is raised only when the id is newly added, so a potion that stays out
                // of stock reports once, not every tick.
                if (state.OutOfStockNotifiedItemIds.Add(itemId))
                {
                    player.Events.Add(new AutoPotionOutOfStockEvent(player.Id, itemId));
                }

                continue;
            }

            // Clearing before drinking means a later run-out is reported again.
            state.OutOfStockNotifiedItemIds.Remove(itemId);
            _potions.TryDrinkPotion(player, itemId, now);
        }
    }
}
