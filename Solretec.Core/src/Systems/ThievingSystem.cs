using Solretec.Core.Activities;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

/// <summary>
/// Catch chance reduction per player level above the target's required level.
/// Simplified progression: stealing under-level would otherwise be near-guaranteed;
/// this keeps the difficulty curve predictable by gating the catch chance on what
/// the player has unlocked. Higher-level targets are progressively harder.
/// </summary>
public sealed class ThievingSystem : IGameSystem
{
    /// <summary>
    /// For example 10 levels above requirement takes 0.05 off the catch chance.
    /// </summary>
    private const double CatchChanceReductionPerLevel = 0.005; // 0.5% per level above requirement
    private const double MinCatchChance = 0.02;                // floor at 2%
    private const string CoinsItemId = "coins";

    // Skill tree signature abilities:
    // - Windfall: flat chance on a successful steal to multiply the payout.
    // - Master Craftsman: flat chance on a successful steal to double the
    //   experience the action awards.
    // - Silent Step: flat reduction to the catch chance.
    private const double WindfallChance = 0.05;
    private const int WindfallYieldMultiplier = 4;
    private const double MasterCraftsmanDoubleXpChance = 0.05;
    private const double SilentStepCatchChanceReduction = 0.10;

    private readonly IThievingDefinitionRepository _definitions;
    private readonly InventoryService _inventory;
    private readonly SkillService _skills;
    private readonly WalletService _wallet;
    private readonly ISkillCapeDefinitionRepository _skillCapes;
    private readonly IGatheringToolDefinitionRepository _gatheringTools;
    private readonly SkillTreeService _skillTree;
    private readonly Random _rng = new();

    public ThievingSystem(
        IThievingDefinitionRepository definitions,
        InventoryService inventory,
        SkillService skills,
        WalletService wallet,
        ISkillCapeDefinitionRepository skillCapes,
        IGatheringToolDefinitionRepository? gatheringTools = null,
        SkillTreeService? skillTree = null)
    {
        _definitions = definitions;
        _inventory = inventory;
        _skills = skills;
        _wallet = wallet;
        _skillCapes = skillCapes;
        _gatheringTools = gatheringTools ?? new GatheringToolDefinitionRepository();
        _skillTree = skillTree ?? new SkillTreeService(new ActivityDefinitionRepository());
    }

    private SkillCapeDef? GetEquippedCape(Player player, string skillId)
    {
        string? cloakItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Cloak);
        if (cloakItemId is null) return null;
        SkillCapeDef? cape = _skillCapes.GetByItemId(cloakItemId);
        return cape is not null && cape.SkillIds.Contains(skillId) ? cape : null;
    }

    /// <summary>
    /// Returns the total speed bonus fraction from the player's equipped gathering tool for the
    /// given skill, or 0 when no tool is equipped for that skill.
    /// </summary>
    private double GetEquippedToolBonus(Player player, string skillId)
    {
        if (!player.ToolLoadout.TryGetValue(skillId, out string? toolItemId))
            return 0.0;
        GatheringToolDef? tool = _gatheringTools.GetByItemId(toolItemId);
        return tool?.SpeedBonus ?? 0.0;
    }

    private TimeSpan ComputeActionDuration(Player player, ThievingTargetDef def, DateTime now)
    {
        double timeBoost = SkillSpeedBoost.TotalBonus(player, def.SkillId, now)
            + GetEquippedToolBonus(player, def.SkillId)
            + _skillTree.GetProductionBonus(player, def.SkillId).SpeedBonus;
        // For example a 3 s action with a 0.5 boost lasts 2 s; a zero or negative boost uses the
        // base duration.
        return timeBoost <= 0 ? TimeSpan.FromSeconds(def.SecondsPerAction) : TimeSpan.FromTicks((long)(TimeSpan.FromSeconds(def.SecondsPerAction).Ticks / (1.0 + timeBoost)));
    }

    /// <summary>
    /// Returns the cycle duration the given player will actually experience for the given thieving
    /// target — base <see cref="ThievingTargetDef.SecondsPerAction"/> scaled by the same boosts the
    /// action loop applies. Exposed so the UI can preview the effect of those boosts.
    /// </summary>
    public TimeSpan GetEffectiveDuration(Player player, string targetId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        ThievingTargetDef? def = _definitions.GetById(targetId);
        // An unknown target yields zero rather than throwing.
        return def is null ? TimeSpan.Zero : ComputeActionDuration(player, def, now);
    }

    /// <summary>
    /// The chance an attempt on the given target is caught now, as the action loop rolls it; an
    /// unknown target yields zero.
    /// </summary>
    public double GetCatchChance(Player player, string targetId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        ThievingTargetDef? def = _definitions.GetById(targetId);
        if (def is null) return 0.0;
        int level = player.Skills.All.TryGetValue(def.SkillId, out SkillProgress? p) ? p.Level : 1;
        return ComputeCatchChance(player, def, level, now);
    }

    private double ComputeCatchChance(Player player, ThievingTargetDef def, int level, DateTime now)
    {
        int levelOver = level - def.RequiredLevel;

        // Heat from an ongoing pickpocket buff lowers the base catch chance.
        double heatReduction = player.State.ThievingCatchChanceReductionUntil > now
            ? player.State.ThievingCatchChanceReductionBonus
            : 0.0;
        double silentStepReduction = _skillTree.HasSignatureAbility(
                player, def.SkillId, SkillTreeSignatureAbility.SilentStep)
            ? SilentStepCatchChanceReduction
            : 0.0;
        // A target whose base catch chance is zero or less can never catch; otherwise the result
        // never drops below MinCatchChance, whatever the reductions.
        return def.CatchChance <= 0
            ? 0.0
            : Math.Max(MinCatchChance, def.CatchChance - (levelOver * CatchChanceReductionPerLevel) - heatReduction - silentStepReduction);
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        string? activityId = player.State.CurrentActivityId;
        if (activityId is null) return;

        ThievingTargetDef? def = _definitions.GetById(activityId);
        if (def is null) return;

        int level = player.Skills.All.TryGetValue(def.SkillId, out SkillProgress? p) ? p.Level : 1;
        if (level < def.RequiredLevel)
        {
            // Dropping below the requirement stops the activity rather than pausing it.
            player.State.CurrentActivityId = null;
            player.Events.Add(new ActivityStoppedEvent(player.Id, def.Id, ActivityStopReason.LevelTooLow));
            return;
        }

        // A stun freezes progress; LastTickAt stays put, so the stunned time is later replayed
        // from there.
        if (now < player.State.StunUntil) return;

        TimeSpan elapsed = now - player.State.LastTickAt;
        TimeSpan duration = ComputeActionDuration(player, def, now);
        // Too little time for one action leaves LastTickAt untouched, so the time adds up over
        // ticks.
        if (elapsed < duration) return;

        SkillTreeProductionBonus treeBonus = _skillTree.GetProductionBonus(player, def.SkillId);
        double effectiveCatchChance = ComputeCatchChance(player, def, level, now);

        // Cape-based stun reduction and stun-skip are resolved per-roll below.
        SkillCapeDef? cape = GetEquippedCape(player, def.SkillId);
        // For example 10 s with a 0.3 cape reduction becomes a 7 s stun.
        TimeSpan baseStun = TimeSpan.FromSeconds(def.StunSeconds * (1.0 - (cape?.StunDurationReduction ?? 0.0)));

        DateTime rollTime = player.State.LastTickAt;
        // Duration and catch chance are worked out once per tick, so every replayed action uses
        // values from now.
        while (rollTime + duration <= now)
        {
            rollTime += duration;

            if (_rng.NextDouble() < effectiveCatchChance)
            {
                player.Events.Add(new ThievingCaughtEvent(player.Id, def.Id));
                bool skipStun = cape is not null && cape.StunSkipChance > 0 && _rng.NextDouble() < cape.StunSkipChance;
                if (!skipStun)
                    rollTime += baseStun;
                continue;
            }

            // Success — loot + XP
            if (def.LootTable is not null)
            {
                foreach (DropEntry drop in def.LootTable)
                {
                    double chance = Math.Min(1.0, drop.Chance + treeBonus.OutputChanceBonus);
                    if (_rng.NextDouble() > chance) continue;

                    int qty = drop.MinQty == drop.MaxQty ? drop.MinQty
                        : _rng.Next(drop.MinQty, drop.MaxQty + 1);

                    if (_skillTree.HasSignatureAbility(
                            player, def.SkillId, SkillTreeSignatureAbility.Windfall)
                        && _rng.NextDouble() < WindfallChance)
                    {
                        qty *= WindfallYieldMultiplier;
                    }

                    if (drop.ItemId == CoinsItemId)
                    {
                        // Coins are a wallet thing, not an inventory item.
                        _wallet.AddGold(player, qty);
                        player.Events.Add(new GoldGainedEvent(player.Id, qty, "thieving"));
                    }
                    else
                    {
                        // The result of AddItem is ignored, so the event is raised even when the
                        // item did not fit.
                        _inventory.AddItem(player, drop.ItemId, qty);
                        player.Events.Add(new ItemGainedEvent(player.Id, drop.ItemId, qty, "thieving"));
                    }
                }
            }

            int xpAwarded = def.XpPerAction;
            if (_skillTree.HasSignatureAbility(
                    player, def.SkillId, SkillTreeSignatureAbility.MasterCraftsman)
                && _rng.NextDouble() < MasterCraftsmanDoubleXpChance)
            {
                xpAwarded *= 2;
            }
            _skills.AddExperience(player, def.SkillId, xpAwarded, now);
            player.Events.Add(new ThievingSucceededEvent(player.Id, def.Id));
        }

        // Only whole actions are used up; leftover time carries into the next tick.
        player.State.LastTickAt = rollTime;
    }
}
