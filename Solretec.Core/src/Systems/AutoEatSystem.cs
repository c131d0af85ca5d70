/*
 * Eats food for a player in combat when health falls below a threshold, using the hitpoints level
 * (1 when absent) to compute maximum health. Owners of tier 3 or higher use the active preset with
 * per-item thresholds; lower tiers use one threshold and the selected item list. At most one item
 * is eaten per call. The out-of-food event is raised once, until an item is found in stock again.
 */
using Solretec.Core.Combat;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

public sealed class AutoEatSystem : IGameSystem
{
    private readonly CombatStatsCalculator _calculator = new();
    private readonly ConsumableService _consumables;
    private readonly InventoryService _inventory;

    public AutoEatSystem(ConsumableService consumables, InventoryService inventory)
    {
        _consumables = consumables;
        _inventory = inventory;
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var autoEat = player.AutoEat;
        // TryAutoEat repeats these gates, since it is public and can be called directly.
        if (autoEat.OwnedTier < 1 || !autoEat.Enabled || !player.Combat.IsInCombat)
        {
            return;
        }

        EffectiveCombatStats stats;
        if (player.Skills.All.TryGetValue("hitpoints", out var hpSkill))
        {
            stats = _calculator.Calculate(player.CombatStats, hpSkill.Level, now);
        }
        else
        {
            stats = _calculator.Calculate(player.CombatStats, 1, now);
        }

        TryAutoEat(player, stats, now);
    }

    public void TryAutoEat(Player player, EffectiveCombatStats effective, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(effective);

        var autoEat = player.AutoEat;
        if (autoEat.OwnedTier < 1 || !autoEat.Enabled || !player.Combat.IsInCombat)
        {
            return;
        }

        if (effective.Health <= 0)
        {
            return;
        }

        // Health as a percentage of the effective maximum: 30 of 120 is 25, which is below a
        // threshold of 40, so eating is attempted. A nonpositive maximum has already returned
        // above, before this division.
        var hpPercent = 100.0 * player.Combat.CurrentHealth / effective.Health;

        if (autoEat.OwnedTier >= 3)
        {
            // Falls back to the first preset when the active id matches none; with no presets,
            // nothing is eaten.
            var preset = autoEat.Presets.FirstOrDefault(p => p.Id == autoEat.ActivePresetId)
                ?? autoEat.Presets.FirstOrDefault();
            if (preset is null)
            {
                return;
            }

            var sawOutOfStockEligible = false;

            foreach (var itemId in preset.ItemIds)
            {
                // Items without their own threshold use the global one.
                var threshold = preset.ItemThresholds.GetValueOrDefault(itemId, autoEat.ThresholdPercent);

                if (hpPercent >= threshold)
                {
                    continue;
                }

                if (TryEat(player, autoEat, itemId, now, out var outOfStock))
                {
                    return;
                }

                if (outOfStock)
                {
                    sawOutOfStockEligible = true;
                }
            }

            // Only items that were below their threshold yet out of stock trigger the
            // notification.
            if (sawOutOfStockEligible)
            {
                NotifyOutOfFood(player, autoEat);
            }

            return;

        }

        if (hpPercent >= autoEat.ThresholdPercent)
        {
            return;
        }

        var sawOutOfStock = false;

        foreach (var itemId in autoEat.SelectedItemIds)
        {
            if (TryEat(player, autoEat, itemId, now, out var itemOutOfStock))
            {
                return;
            }

            if (itemOutOfStock)
            {
                sawOutOfStock = true;
            }
        }

        if (sawOutOfStock)
        {
            NotifyOutOfFood(player, autoEat);
        }
    }

    private bool TryEat(Player player, AutoEatState autoEat, string itemId, DateTime now, out bool outOfStock)
    {
        // The flag resets whenever the item is in stock, even if consuming it then fails, so a
        // later shortage notifies again. A failed consume returns false without outOfStock,
        // letting the caller try the next item.
        outOfStock = !_inventory.HasAtLeast(player, itemId, 1);

        if (outOfStock)
        {
            return false;
        }

        autoEat.OutOfFoodNotified = false;

        return _consumables.TryConsumeItem(player, itemId, now);
    }

    private static void NotifyOutOfFood(Player player, AutoEatState autoEat)
    {
        if (autoEat.OutOfFoodNotified)
        {
            return;
        }

        autoEat.OutOfFoodNotified = true;
        player.Events.Add(new AutoEatOutOfFoodEvent(player.Id));
    }
}
