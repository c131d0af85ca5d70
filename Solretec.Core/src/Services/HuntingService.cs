using System;
using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services
{
    /// <summary>
    /// Manages the player's Hunting Contract lifecycle:
    /// starting an area-specific bounty, surfacing the monster and reward previews,
    /// and halting the contract.
    /// </summary>
    public sealed class HuntingService
    {
        private readonly InventoryService _inventory;

        /// <summary>Coin bonus awarded per area level (e.g. 3 000 g for a level-60 area).</summary>
        public const long GoldPerAreaLevel = 50;

        /// <summary>Quantity of the guaranteed tier cloth awarded per hunt.</summary>
        public const int GuaranteedClothQty = 2;

        public HuntingService(InventoryService? inventory = null)
        {
            // With no inventory passed in, the service makes its own InventoryService instance.
            _inventory = inventory ?? new InventoryService();
        }

        // ---- Static helpers ---------------

        /// <summary>
        /// Returns the guaranteed tier-cloth item ID and quantity for <paramref name="area"/>,
        /// or <c>null</c> if the area's RecommendedCombatLevel falls below the Artisan threshold.
        ///
        /// Tier bands (read directly from area.RecommendedCombatLevel):
        ///   RCL &lt;  25  →  null               (no cloth)
        ///   RCL 25–49   →  artisan_cloth
        ///   RCL 50–74   →  ethereal_cloth
        ///   RCL 75+     →  leviathan_cloth
        /// </summary>
        public static (string itemId, int qty)? GetGuaranteedClothReward(AreaDef area)
        {
            ArgumentNullException.ThrowIfNull(area);

            // Arms are tested from the highest level down, so each area falls into exactly one
            // band. Example: level 60 matches ">= 50" and gets ethereal_cloth.
            string? itemId = area.RecommendedCombatLevel switch
            {
                >= 75 => "leviathan_cloth",
                >= 50 => "ethereal_cloth",
                >= 25 => "artisan_cloth",
                _     => null,
            };

            return itemId != null ? (itemId, GuaranteedClothQty) : null;
        }

        /// <summary>
        /// Returns the farming bait item ID and required quantity for <paramref name="area"/>
        /// based on RecommendedCombatLevel, or <c>null</c> if bait is not yet available.
        ///
        ///   RCL  15–49  →  emberroost_chicken   ×3
        ///   RCL  50–89  →  thornback_wolf_haunch ×3
        ///   RCL  90+    →  venomfang_serpent_steak ×3
        /// </summary>
        public static (string itemId, int qty)? GetBaitCost(AreaDef area)
        {
            ArgumentNullException.ThrowIfNull(area);

            // The bait bands start at 15 and split at 90, unlike the cloth bands at 25/50/75. An
            // area at level 20 therefore costs bait but gives no cloth.
            return area.RecommendedCombatLevel switch
            {
                >= 90 => ("venomfang_serpent_steak", 3),
                >= 50 => ("thornback_wolf_haunch",   3),
                >= 15 => ("emberroost_chicken",      3),
                _     => null,   // area too early for bait
            };
        }

        /// <summary>
        /// Returns a flat, weighted pool of every drop entry available in
        /// <paramref name="area"/> together with its individual selection weight.
        /// Always-drops weigh 1.0; loot-table drops weigh their own chance.
        /// </summary>
        public static IReadOnlyList<(DropEntry drop, double weight)> GetRewardPool(
            AreaDef area,
            IEnemyDefinitionRepository enemies)
        {
            ArgumentNullException.ThrowIfNull(area);
            ArgumentNullException.ThrowIfNull(enemies);

            var pool = new List<(DropEntry, double)>();
            // If a mob appears in the spawn table more than once, its drops are added once per
            // entry, which raises their share of the pool.
            foreach (MobSpawnEntry entry in area.SpawnTable)
            {
                // Spawn entries whose mob ID isn't in the repository add nothing to the pool.
                EnemyDef? enemy = enemies.GetById(entry.MobId);
                if (enemy is null)
                {
                    continue;
                }

                // Always-drops are guaranteed: weight = 1.0 (unconditional)
                foreach (DropEntry d in enemy.AlwaysDrops)
                {
                    pool.Add((d, 1.0));
                }

                // LootTable entries use their own Chance as the selection weight
                foreach (DropEntry d in enemy.LootTable)
                {
                    // LootTable Chance values go into the pool as they are. A Chance of zero adds
                    // an entry that carries no weight.
                    pool.Add((d, d.Chance));
                }
            }

            return pool;
        }

        /// <summary>
        /// Returns a sorted, deduplicated reward preview for <paramref name="area"/>.
        /// When the same item appears from multiple entries, their weights are combined
        /// and the qty range is widened so the display reflects the real variance.
        /// Results are ordered by descending effective chance.
        /// </summary>
        public static IReadOnlyList<DropEntry> GetRewardPreview(
            AreaDef area,
            IEnemyDefinitionRepository enemies)
        {
            IReadOnlyList<(DropEntry drop, double weight)> pool = GetRewardPool(area, enemies);
            double totalWeight = pool.Sum(p => p.weight);
            // An empty pool, or one whose weights are all zero, would make the division below 0/0
            // or x/0. It returns an empty list instead.
            if (totalWeight <= 0)
            {
                return [];
            }

            // Entries are grouped by item ID, so one item dropped by several mobs shows once. Its
            // weights add up and its quantity range widens to the lowest MinQty and highest
            // MaxQty. Example: weights 1.0 and 0.5 out of a total of 3.0 give Chance 0.5.
            return pool
                .GroupBy(p => p.drop.ItemId)
                .Select(g => new DropEntry(
                    g.Key,
                    MinQty: g.Min(p => p.drop.MinQty),
                    MaxQty: g.Max(p => p.drop.MaxQty),
                    Chance: g.Sum(p => p.weight) / totalWeight))
                .OrderByDescending(d => d.Chance)
                .ToList();
        }

        /// <summary>
        /// Starts a new contract on <paramref name="areaId"/>.
        /// If the area requires a farming bait deposit (RCL 15+), the bait is consumed first.
        /// Returns <c>false</c> if the area has no monster or the bait cannot be covered.
        /// </summary>
        public bool StartContract(Player player, string areaId)
        {
            ArgumentNullException.ThrowIfNull(player);

            AreaDef? area = ContentDatabase.Areas
                .FirstOrDefault(a => a.Id == areaId);

            // Covers both an unknown area ID and an area with no hunting target, so every accepted
            // contract has a non-null TargetEnemyId.
            if (area?.HuntingTargetEnemyId is null)
            {
                return false;
            }

            // Deposit bait if this area requires it
            (string itemId, int qty)? bait = GetBaitCost(area);
            // Bait is taken before any contract state changes. If RemoveItem fails, the player's
            // current contract stays as it was.
            if (bait.HasValue && !_inventory.RemoveItem(player, bait.Value.itemId, bait.Value.qty))
            {
                return false;
            }

            // Starting a contract overwrites any active one and resets the kill count to zero.
            // Bait already spent on the earlier contract is not given back.
            player.Hunting.TargetAreaId = areaId;
            player.Hunting.TargetEnemyId = area.HuntingTargetEnemyId;
            player.Hunting.KillsInContract = 0;
            return true;
        }

        /// <summary>Clears all contract state.</summary>
        public void StopContract(Player player)
        {
            ArgumentNullException.ThrowIfNull(player);
            // Only contract fields are cleared. AutoRenew keeps its setting for the next contract.
            player.Hunting.TargetAreaId = null;
            player.Hunting.TargetEnemyId = null;
            player.Hunting.KillsInContract = 0;
        }

        /// <summary>Toggles auto-renew on the current contract.</summary>
        public void SetAutoRenew(Player player, bool autoRenew)
        {
            ArgumentNullException.ThrowIfNull(player);
            player.Hunting.AutoRenew = autoRenew;
        }
    }
}
