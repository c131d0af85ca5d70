/*
 * Advances every growing patch on each tick and harvests it once for each ready time that falls at
 * or before now. Each harvest checks inventory space and may consume compost. It then rolls the
 * herb's loot with chance bonuses from the cape, compost, proficiency and skill tree, and may add
 * windfall or gold bonuses. It grants experience and events, then reschedules HarvestableAt from
 * that harvest's time using the summed speed bonuses. Before the catch-up loop runs, a patch's
 * ready time is clamped to the offline cap, so a long absence yields a bounded number of harvests.
 */
using Solretec.Core.Activities;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

public sealed class FarmingSystem : IGameSystem
{
    private readonly IFarmingDefinitionRepository _definitions;
    private readonly InventoryService _inventory;
    private readonly SkillService _skills;
    private readonly ISkillCapeDefinitionRepository _skillCapes;
    private readonly IGatheringToolDefinitionRepository _gatheringTools;
    private readonly ProficiencyService _proficiency;
    private readonly SkillTreeService _skillTree;
    private readonly WalletService _wallet;
    /// <summary>
    /// One generator serves every loot, compost, windfall and gold roll this system makes.
    /// </summary>
    private readonly Random _rng = new();

    // Skill tree signature abilities:
    // - Windfall: flat chance on harvest to multiply the produce payout.
    // - Forager's Luck: flat chance on harvest to award a small amount of gold
    //   on top of the plot's normal payout.
    private const double WindfallChance = 0.05;
    private const int WindfallYieldMultiplier = 4;
    private const double ForagersLuckChance = 0.04;
    private const int ForagersLuckMinGold = 15;
    private const int ForagersLuckMaxGold = 60;

    /// <summary>
    /// Omitted optional dependencies are replaced by freshly constructed defaults.
    /// </summary>
    public FarmingSystem(IFarmingDefinitionRepository definitions, InventoryService inventory, SkillService skills, ISkillCapeDefinitionRepository skillCapes, ProficiencyService proficiency, IGatheringToolDefinitionRepository? gatheringTools = null, SkillTreeService? skillTree = null, WalletService? wallet = null)
    {
        _definitions = definitions;
        _inventory = inventory;
        _skills = skills;
        _skillCapes = skillCapes;
        _proficiency = proficiency;
        _gatheringTools = gatheringTools ?? new GatheringToolDefinitionRepository();
        _skillTree = skillTree ?? new SkillTreeService(new ActivityDefinitionRepository());
        _wallet = wallet ?? new WalletService();
    }

    private SkillCapeDef? GetEquippedCape(Player player, string skillId)
    {
        string? cloakItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Cloak);
        if (cloakItemId is null) return null;
        SkillCapeDef? cape = _skillCapes.GetByItemId(cloakItemId);
        // A cape worn for a different skill yields null, so it grants no farming bonuses or
        // overflow.
        return cape is not null && cape.SkillIds.Contains(skillId) ? cape : null;
    }

    /// <summary>
    /// Returns the total speed bonus fraction from the player's equipped gathering tool for the
    /// given skill, or 0 when no tool is equipped for that skill.
    /// </summary>
    private double GetEquippedToolBonus(Player player, string skillId)
    {
        // A skill with no tool in the loadout gives 0, and so does a tool id the repository does
        // not recognise.
        if (!player.ToolLoadout.TryGetValue(skillId, out string? toolItemId))
            return 0.0;
        GatheringToolDef? tool = _gatheringTools.GetByItemId(toolItemId);
        return tool?.SpeedBonus ?? 0.0;
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        foreach (GrowingPatch patch in player.Farming.Patches)
        {
            FarmingHerbDef? herb = _definitions.GetById(patch.HerbId);
            // A patch whose herb id has no definition is skipped, and its grow clock is left
            // untouched.
            if (herb is null) continue;

            // New patches keep their own grow clock. If a plot becomes ready while offline,
            // harvest it immediately and start the next grow cycle from the ready time.
            DateTime summaryCutoff = now - OfflineProgressSystem.GetMaxOffline(player);
            // For example, with a 12 h cap and a 3600 s cycle with no boosts, a patch ready 20 h
            // ago is moved to 12 h ago. That gives 13 harvests, at 12 h, 11 h, … and 0 h before
            // now, instead of 21.
            if (patch.HarvestableAt < summaryCutoff)
                patch.HarvestableAt = summaryCutoff;

            // The cape is resolved once per patch and reused for every harvest in the loop below.
            SkillCapeDef? cape = GetEquippedCape(player, herb.SkillId);

            while (now >= patch.HarvestableAt)
            {
                DateTime harvestTime = patch.HarvestableAt;

                // Proficiency and tree bonuses are read fresh for each harvest, after the previous
                // iteration's experience has been applied.
                ProficiencyProductionBonus proficiency =
                    _proficiency.GetProductionBonus(herb, ProficiencyService.GetLevel(player, herb.Id));
                SkillTreeProductionBonus treeBonus = _skillTree.GetProductionBonus(player, herb.SkillId);

                // Bulk harvest stops (without yielding an item) when inventory is full and
                // the player lacks the GatheringOverflow cape.
                bool hasSpace = herb.LootTable.Any(d => _inventory.HasSpaceFor(player, d.ItemId));
                // Harvesting is blocked only when no loot item fits, the table is non-empty and no
                // overflow cape is worn. Breaking leaves HarvestableAt unchanged, so the patch
                // stays ready and retries, raising the event again, on later ticks.
                if (!hasSpace && herb.LootTable.Count > 0 && cape?.GatheringOverflow != true)
                {
                    player.Events.Add(new FarmingHarvestBlockedEvent(player.Id, patch.PatchId, patch.HerbId));
                    break;
                }

                // Compost input: only consume offal when the player has compost armed on this patch.
                bool useCompost = patch.UseCompost && _inventory.HasAtLeast(player, FarmingService.CompostItemId, 1);
                // When the skip roll succeeds, the compost is kept but its output bonus still
                // applies. For example, an InputSkipChance of 0.1 spares about one compost in ten
                // harvests.
                bool inputSkipped = useCompost && proficiency.InputSkipChance > 0 && _rng.NextDouble() < proficiency.InputSkipChance;
                if (useCompost && !inputSkipped)
                    _inventory.RemoveItem(player, FarmingService.CompostItemId, 1);

                // Loot rolls
                foreach (DropEntry drop in herb.LootTable)
                {
                    double bonus =
                        (cape?.OutputChanceBonus ?? 0.0)
                        + (useCompost ? FarmingService.CompostOutputChanceBonus : 0.0)
                        + proficiency.OutputChanceBonus
                        + treeBonus.OutputChanceBonus;
                    // The bonuses add before the cap, so a 0.3 base chance plus 0.8 in bonuses
                    // becomes 1.0, which always drops.
                    double effectiveChance = Math.Min(1.0, drop.Chance + bonus);
                    if (_rng.NextDouble() > effectiveChance) continue;
                    // Random.Next excludes its upper bound, so the +1 makes MaxQty reachable.
                    int qty = drop.MinQty == drop.MaxQty ? drop.MinQty : _rng.Next(drop.MinQty, drop.MaxQty + 1);
                    if (_skillTree.HasSignatureAbility(player, herb.SkillId, SkillTreeSignatureAbility.Windfall)
                        && _rng.NextDouble() < WindfallChance)
                    {
                        // Windfall is rolled separately for each drop. For example, a quantity of
                        // 3 becomes 12.
                        qty *= WindfallYieldMultiplier;
                    }
                    // When AddItem fails and no overflow cape is worn, the quantity is not stored
                    // and no event is raised.
                    if (_inventory.AddItem(player, drop.ItemId, qty))
                    {
                        player.Events.Add(new ItemGainedEvent(player.Id, drop.ItemId, qty, "gathering"));
                    }
                    else if (cape?.GatheringOverflow == true)
                    {
                        _inventory.AddToOverflow(player, drop.ItemId, qty);
                        player.Events.Add(new ItemOverflowedEvent(player.Id, drop.ItemId, qty, "gathering"));
                    }
                }

                // Forager's Luck is rolled once per harvest, not per drop, and pays 15 to 60 gold
                // inclusive.
                if (_skillTree.HasSignatureAbility(player, herb.SkillId, SkillTreeSignatureAbility.ForagersLuck)
                    && _rng.NextDouble() < ForagersLuckChance)
                {
                    int luckyGold = _rng.Next(ForagersLuckMinGold, ForagersLuckMaxGold + 1);
                    _wallet.AddGold(player, luckyGold);
                    player.Events.Add(new GoldGainedEvent(player.Id, luckyGold, "foragers_luck"));
                }

                // Experience is stamped with the harvest's own time rather than now, so catch-up
                // harvests land at their scheduled times.
                _skills.AddExperience(player, herb.SkillId, herb.XpPerAction, harvestTime);
                _proficiency.AddExperience(player, herb.Id, herb.XpPerAction, harvestTime);

                player.Events.Add(new HerbHarvestedEvent(
                    player.Id,
                    patch.PatchId,
                    patch.HerbId));
                player.Events.Add(new ActivityProgressedEvent(player.Id, herb.Id, 1, ActivityCategory.Gathering));

                // Reset for next seed
                double timeBoost = SkillSpeedBoost.TotalBonus(player, herb.SkillId, harvestTime)
                    + proficiency.SpeedBonus
                    + treeBonus.SpeedBonus
                    + GetEquippedToolBonus(player, herb.SkillId);
                // The base duration is divided by one plus the boost. For example, 120 s with a
                // 0.5 boost gives 80 s, and a non-positive boost leaves the base unchanged.
                double baseDuration = timeBoost <= 0 ? herb.SecondsPerAction : herb.SecondsPerAction / (1.0 + timeBoost);
                // The one-second floor keeps each iteration moving HarvestableAt forward, so the
                // while loop ends.
                baseDuration = Math.Max(baseDuration, 1.0);

                // The next cycle starts at the harvest time rather than now, so offline cycles
                // chain back to back.
                patch.PlantedAt = harvestTime;
                patch.HarvestableAt = harvestTime.AddSeconds(baseDuration);
            }
        }
    }
}
