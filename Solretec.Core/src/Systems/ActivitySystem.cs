/*
 * Advances a player's current skilling activity in whole repetitions and carries out each one. It
 * works out the effective duration from stacked speed bonuses. Then, for each repetition, it takes
 * inputs, rolls outputs and their unique variants, grants gold, companion finds and experience,
 * extends the fire and spends pouch charges. Cape, pouch, tool and companion lookups, skill-tree
 * abilities, proficiency and fishing-area bonuses feed both the duration and the per-action rolls.
 * Tick drives TryPerformAction, which stops the activity and returns false on its first failure.
 */
using Solretec.Core.Activities;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

public sealed class ActivitySystem : IGameSystem
{
    private readonly IActivityDefinitionRepository _definitions;
    private readonly InventoryService _inventory;
    private readonly SkillService _skills;
    private readonly IGatheringToolDefinitionRepository _gatheringTools;
    private readonly ISkillCapeDefinitionRepository _skillCapes;
    private readonly IPouchDefinitionRepository _pouches;
    private readonly ProficiencyService _proficiency;
    private readonly SkillTreeService _skillTree;
    private readonly WalletService _wallet;
    private readonly IFishingAreaRepository _fishingAreas;
    private readonly CompanionService _companions;
    private readonly ICompanionDefinitionRepository _companionDefs;
    /// <summary>
    /// One generator serves every roll, so the sequence of outcomes depends on the order of checks
    /// in TryPerformAction.
    /// </summary>
    private readonly Random _rng = new();
    /// <summary>
    /// Chance constants are compared against NextDouble, so 0.05 fires about one action in twenty.
    /// Bonus constants are fractions added to 1 as multipliers, so 0.10 gives 110%.
    /// </summary>
    private const double WindfallChance = 0.05;
    private const int WindfallYieldMultiplier = 4;
    private const double ForagersLuckChance = 0.04;
    private const int ForagersLuckMinGold = 15;
    private const int ForagersLuckMaxGold = 60;
    private const double KindlingMasterFireSecondsBonus = 0.15;
    private const double KindlingMasterXpBonus = 0.10;
    private const double MasterCraftsmanDoubleXpChance = 0.05;
    private const double HeadStartSpeedBonus = 0.10;
    private const double HeadStartXpBonus = 0.10;
    private const double UniqueCatchCookingXpBonus = 0.50;

    public ActivitySystem(
        IActivityDefinitionRepository definitions,
        InventoryService inventory,
        SkillService skills,
        IGatheringToolDefinitionRepository gatheringTools,
        ISkillCapeDefinitionRepository skillCapes,
        IPouchDefinitionRepository pouches,
        ProficiencyService proficiency,
        IFishingAreaRepository? fishingAreas = null,
        SkillTreeService? skillTree = null,
        WalletService? wallet = null,
        CompanionService? companions = null,
        ICompanionDefinitionRepository? companionDefs = null)
    {
        _definitions = definitions;
        _inventory = inventory;
        _skills = skills;
        _gatheringTools = gatheringTools;
        _skillCapes = skillCapes;
        _pouches = pouches;
        _proficiency = proficiency;
        // Optional dependencies fall back to newly constructed defaults when null.
        _fishingAreas = fishingAreas ?? new FishingAreaRepository();
        _skillTree = skillTree ?? new SkillTreeService(definitions, null);
        _wallet = wallet ?? new WalletService();
        _companions = companions ?? new CompanionService(new XpTableRepository());
        _companionDefs = companionDefs ?? new CompanionDefinitionRepository();
    }

    /// <summary>
    /// Gives an all-zero bonus when the activity id is no fish in any area, so callers can add its
    /// fields unconditionally. Otherwise the area bonus is adjusted by the tide for the given time.
    /// </summary>
    private FishingAreaBonus GetEffectiveAreaBonus(IActivityDefinition def, DateTime now)
    {
        var area = _fishingAreas.GetAreaForFish(def.Id);

        if (area is null)
        {
            return new FishingAreaBonus(0, 0, 0, 0);
        }

        return FishingTideService.ApplyTide(area.Bonus, now);
    }

    /// <summary>
    /// A cape counts only when the cloak slot holds an item that maps to a cape listing this skill.
    /// Any other cloak, or an empty slot, yields null.
    /// </summary>
    public SkillCapeDef? GetEquippedCape(Player player, string skillId)
    {
        var cloakItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Cloak);

        if (cloakItemId is null)
        {
            return null;
        }

        var cape = _skillCapes.GetByItemId(cloakItemId);
        if (cape is null || !cape.SkillIds.Contains(skillId))
        {
            return null;
        }

        return cape;
    }

    /// <summary>
    /// Separate from GetEquippedCape: a cape can give an output-chance bonus to one secondary skill
    /// that is not in its SkillIds. A missing cape makes the null-conditional comparison unequal,
    /// returning 0.
    /// </summary>
    private double GetEquippedCapeSecondaryBonus(Player player, string skillId)
    {
        var cloakItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Cloak);

        if (cloakItemId is null)
        {
            return 0;
        }

        var cape = _skillCapes.GetByItemId(cloakItemId);
        if (cape?.SecondarySkillId != skillId)
        {
            return 0;
        }

        return cape.SecondaryOutputChanceBonus;
    }

    /// <summary>
    /// Head-start abilities cross skills. The ability is looked up in the tree of a feeding skill
    /// (mining, fishing, farming) but pays off in the consuming skill (smithing, cooking, alchemy).
    /// </summary>
    private bool GetHeadStartBonus(Player player, string skillId) => skillId switch
    {
        "smithing" => _skillTree.HasSignatureAbility(player, "mining", SkillTreeSignatureAbility.SmelterHeadStart),
        "cooking" => _skillTree.HasSignatureAbility(player, "fishing", SkillTreeSignatureAbility.ChefsHeadStart),
        "alchemy" => _skillTree.HasSignatureAbility(player, "farming", SkillTreeSignatureAbility.AlchemistHeadStart),
        _ => false,
    };

    /// <summary>
    /// Pouches sit in the ammo slot and apply only when their SkillId equals the activity's skill.
    /// </summary>
    public PouchDef? GetEquippedPouch(Player player, string skillId)
    {
        var ammoItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Ammo);

        if (ammoItemId is null)
        {
            return null;
        }

        var pouch = _pouches.GetByItemId(ammoItemId);

        return pouch is not null && pouch.SkillId == skillId ? pouch : null;
    }

    /// <summary>
    /// Tools come from the per-skill loadout keyed by skill id, not from an equipment slot.
    /// </summary>
    private GatheringToolDef? GetEquippedTool(Player player, string skillId)
    {
        if (!player.ToolLoadout.TryGetValue(skillId, out var toolItemId))
        {
            return null;
        }

        return _gatheringTools.GetByItemId(toolItemId);
    }

    /// <summary>
    /// The companion in the pet slot counts only for its own skill; otherwise this returns null.
    /// </summary>
    private CompanionDef? GetEquippedCompanion(Player player, string skillId)
    {
        var petItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Pet);

        if (petItemId is null)
        {
            return null;
        }

        var companion = _companionDefs.GetByItemId(petItemId);

        return companion is not null && companion.SkillId == skillId ? companion : null;
    }

    /// <summary>
    /// Returns early when there is no activity or its definition is unknown. With no activity,
    /// LastTickAt follows now, so the offline cap measures the absence; otherwise it is untouched.
    /// </summary>
    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var activityId = player.State.CurrentActivityId;

        if (activityId is null)
        {
            player.State.LastTickAt = now;
            return;
        }

        var def = _definitions.GetById(activityId);

        if (def is null)
        {
            return;
        }

        var effectiveDuration = ApplyGatheringToolSpeed(player, def, now);
        var elapsed = now - player.State.LastTickAt;
        // Repetitions are whole multiples of the effective duration since LastTickAt. For example,
        // a 3 s duration with 10 s elapsed gives 3 repetitions; LastTickAt then advances 9 s, so
        // the extra 1 s carries into the next tick.
        var repetitions = (int)(elapsed / effectiveDuration);

        // With less than one full duration elapsed, LastTickAt stays put, so the time keeps
        // accumulating.
        if (repetitions <= 0)
        {
            return;
        }

        for (var i = 0; i < repetitions; i++)
        {
            // A failed action has already cleared CurrentActivityId and raised a stop event, so
            // the remaining repetitions are dropped.
            if (!TryPerformAction(player, def, now))
            {
                break;
            }
        }

        player.State.LastTickAt = player.State.LastTickAt + (effectiveDuration * repetitions);
    }

    public TimeSpan GetEffectiveDuration(Player player, string activityId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var def = _definitions.GetById(activityId);

        // Unknown activities report zero rather than throwing.
        return def is null ? TimeSpan.Zero : ApplyGatheringToolSpeed(player, def, now);
    }

    private TimeSpan ApplyGatheringToolSpeed(Player player, IActivityDefinition def, DateTime now)
    {
        var toolBonus = GetEquippedTool(player, def.SkillId)?.SpeedBonus ?? 0;
        var boostBonus = SkillSpeedBoost.TotalBonus(player, def.SkillId, now);
        var upgradeBonus = _proficiency
            .GetProductionBonus(def, ProficiencyService.GetLevel(player, def.Id))
            .SpeedBonus;
        var skillTreeBonus = _skillTree.GetProductionBonus(player, def.SkillId).SpeedBonus;
        var headStartSpeedBonus = GetHeadStartBonus(player, def.SkillId) ? HeadStartSpeedBonus : 0d;
        var areaBonus = GetEffectiveAreaBonus(def, now).SpeedBonus;
        // All speed bonuses add into one fraction that divides the base duration: 4 s with bonuses
        // totalling 0.25 becomes 4 / 1.25 = 3.2 s. A total of zero or below leaves the base
        // duration, so negative sums never lengthen it.
        var combinedSpeedBonus = toolBonus + boostBonus + upgradeBonus + skillTreeBonus + headStartSpeedBonus + areaBonus;

        return combinedSpeedBonus <= 0
            ? def.Duration
            : TimeSpan.FromTicks((long)(def.Duration.Ticks / (1d + combinedSpeedBonus)));
    }

    /// <summary>
    /// Performs one repetition. Returns false after stopping the activity when the fire is out,
    /// materials are missing or output does not fit; inputs are taken only when all of them are there.
    /// </summary>
    private bool TryPerformAction(Player player, IActivityDefinition def, DateTime now)
    {
        // Fire-dependent activities check the fire before anything is consumed, so nothing is
        // taken when it has gone out.
        if (def.RequiresFire && !player.Firemaking.IsLit(now))
        {
            player.State.CurrentActivityId = null;
            player.Events.Add(new ActivityStoppedEvent(
                player.Id,
                def.Id,
                ActivityStopReason.FireOut));

            return false;
        }

        var cape = GetEquippedCape(player, def.SkillId);
        var capeSecondaryBonus = GetEquippedCapeSecondaryBonus(player, def.SkillId);
        var proficiencyLevel = ProficiencyService.GetLevel(player, def.Id);
        var upgradeBonus = _proficiency.GetProductionBonus(def, proficiencyLevel);
        var skillTreeBonus = _skillTree.GetProductionBonus(player, def.SkillId);
        var area = _fishingAreas.GetAreaForFish(def.Id);
        var areaBonus = area is null ? new FishingAreaBonus(0, 0, 0, 0) : FishingTideService.ApplyTide(area.Bonus, now);
        // Input skip chances from cape, proficiency and skill tree add up. A successful roll makes
        // the whole repetition free of inputs, and isUnique then stays false.
        var inputSkipChance = (cape?.InputSkipChance ?? 0)
            + upgradeBonus.InputSkipChance
            + skillTreeBonus.InputSkipChance;
        var skipInputs = inputSkipChance > 0 && _rng.NextDouble() < inputSkipChance;
        // Set when an input was taken from a unique catch; it later raises the experience by
        // UniqueCatchCookingXpBonus.
        var isUnique = false;

        if (!skipInputs)
        {
            var inputs = ResolveEffectiveInputs(def, player);
            // Each input needs a plain stack or a unique catch that covers it; one short takes none.
            var allThere = inputs.All(input => player.Inventory.Items.Any(x => x.ItemId == input.ItemId && x.UniqueInstanceId == null && x.Amount >= input.Amount));
            foreach (var input in inputs)
            {
                // When every input passed the check, each one is taken with RemoveItem, falling
                // back to a unique catch of that item. Otherwise the first input stops the
                // activity as out of materials.
                if (!allThere || !_inventory.RemoveItem(player, input.ItemId, input.Amount))
                {
                    if (allThere && _inventory.RemoveUniqueCatch(player, input.ItemId, input.Amount))
                    {
                        isUnique = true;
                        continue;
                    }

                    player.State.CurrentActivityId = null;
                    player.Events.Add(new ActivityStoppedEvent(
                        player.Id,
                        def.Id,
                        ActivityStopReason.OutOfMaterials));
                    return false;
                }
            }
        }

        // Outputs come from the tier-aware resolver, so tiered fletching recipes yield their
        // selected tier's quantity.
        var effectiveOutputs = ResolveEffectiveOutputs(def, player);

        for (var outputIndex = 0; outputIndex < effectiveOutputs.Count; outputIndex++)
        {
            var output = effectiveOutputs[outputIndex];
            // Chance bonuses add to the output's base chance, capped at 1. For example, a base of
            // 0.6 plus 0.3 from the cape and 0.2 from the area gives 1.0, a certain drop. The
            // output is skipped when NextDouble exceeds the chance.
            var outputChance = Math.Min(1d, output.Chance + (cape?.OutputChanceBonus ?? 0) + capeSecondaryBonus + upgradeBonus.OutputChanceBonus + skillTreeBonus.OutputChanceBonus + areaBonus.OutputChanceBonus);
            if (_rng.NextDouble() > outputChance)
            {
                continue;
            }

            // Random.Next treats its upper bound as exclusive, hence MaxAmount + 1 to make the
            // range inclusive.
            var amount = output.MinAmount == output.MaxAmount
                ? output.MinAmount
                : _rng.Next(output.MinAmount, output.MaxAmount + 1);

            if (_skillTree.HasSignatureAbility(player, def.SkillId, SkillTreeSignatureAbility.Windfall)
                && _rng.NextDouble() < WindfallChance)
            {
                // Windfall multiplies after the amount roll, so a 2 becomes 8.
                amount *= WindfallYieldMultiplier;
            }

            // Checked after Windfall, so a drop multiplied up to 4 can no longer get rolled
            // bonuses.
            var genuineUniqueChance = amount == 1 ? _proficiency.GetUniqueRollChance(def, proficiencyLevel) : 0;

            var rolledBonuses = genuineUniqueChance > 0 && _rng.NextDouble() < genuineUniqueChance
                ? _proficiency.RollUniqueBonuses(output.ItemId, proficiencyLevel, _rng)
                : [];

            var fishUniqueChance = Math.Min(1d, ProficiencyService.GetUniqueCatchChance(proficiencyLevel) + areaBonus.UniqueChanceBonus);
            // Unique catches need a fishing area, the first output, a single item and proficiency
            // of at least 25. The area bonus raises the base chance, capped at 1. A rolled-bonus
            // unique takes precedence in the space check and in adding.
            var isCatchUnique = outputIndex == 0 && area is not null && amount == 1 && proficiencyLevel >= 25 && _rng.NextDouble() < fishUniqueChance;

            // Space is checked with the same variant (unique, unique catch or plain) that the add
            // below uses.
            var canFit = rolledBonuses.Count > 0
                ? _inventory.HasSpaceForUnique(player, output.ItemId, rolledBonuses)
                : isCatchUnique
                    ? _inventory.HasSpaceForUniqueCatch(player, output.ItemId)
                    : _inventory.HasSpaceFor(player, output.ItemId);

            if (!canFit)
            {
                // Capes with gathering overflow send items that do not fit to overflow storage and
                // keep the activity running. Without that, the activity stops as inventory full.
                // Inputs already taken and earlier outputs already added are kept either way.
                if (cape?.GatheringOverflow == true)
                {
                    _inventory.AddToOverflow(player, output.ItemId, amount);
                    player.Events.Add(new ItemOverflowedEvent(player.Id, output.ItemId, amount, def.Category == ActivityCategory.Gathering ? "gathering" : "crafting"));
                    continue;
                }

                player.State.CurrentActivityId = null;
                player.Events.Add(new ActivityStoppedEvent(
                    player.Id,
                    def.Id,
                    ActivityStopReason.InventoryFull));
                return false;
            }

            if (rolledBonuses.Count > 0)
            {
                _inventory.AddUniqueItem(player, output.ItemId, rolledBonuses);
            }
            else if (isCatchUnique)
            {
                _inventory.AddUniqueCatch(player, output.ItemId, amount);
            }
            else
            {
                _inventory.AddItem(player, output.ItemId, amount);
            }

            player.Events.Add(new ItemGainedEvent(player.Id, output.ItemId, amount, def.Category == ActivityCategory.Gathering ? "gathering" : "crafting"));
        }


        // Foragers' Luck gives a 4% chance per action of 15 to 60 gold, both bounds inclusive.
        if (_skillTree.HasSignatureAbility(player, def.SkillId, SkillTreeSignatureAbility.ForagersLuck)
            && _rng.NextDouble() < ForagersLuckChance)
        {
            var goldAmount = _rng.Next(ForagersLuckMinGold, ForagersLuckMaxGold + 1);
            _wallet.AddGold(player, goldAmount);
            player.Events.Add(new GoldGainedEvent(player.Id, goldAmount, "foragers_luck"));
        }

        // A companion is found only when the player neither holds one in inventory nor has it in
        // the pet slot, and only when it fits.
        var companionDef = _companionDefs.GetBySkillId(def.SkillId);
        if (companionDef is not null
            && _inventory.GetQuantity(player, companionDef.ItemId) <= 0
            && player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Pet) != companionDef.ItemId
            && _rng.NextDouble() < companionDef.FindChance
            && _inventory.HasSpaceFor(player, companionDef.ItemId))
        {
            _inventory.AddItem(player, companionDef.ItemId, 1);
            player.Events.Add(new ItemGainedEvent(player.Id, companionDef.ItemId, 1, "companion"));
        }

        var equippedPouch = GetEquippedPouch(player, def.SkillId);
        // Experience multipliers apply in a fixed order. The pouch step truncates, while later
        // steps round halves away from zero. For example, 25 XP with a 0.1 pouch gives 27 (27.5
        // cut down), and a 0.2 area bonus then gives 32.4, rounded to 32. Reordering the steps
        // changes the totals.
        var effectiveXp = equippedPouch is null ? def.XpPerAction : (long)(def.XpPerAction * (1 + equippedPouch.XpBonus));

        if (areaBonus.XpBonus > 0)
        {
            effectiveXp = (long)Math.Round(effectiveXp * (1 + areaBonus.XpBonus), MidpointRounding.AwayFromZero);
        }

        if (isUnique)
        {
            effectiveXp = (long)Math.Round(effectiveXp * (1 + UniqueCatchCookingXpBonus), MidpointRounding.AwayFromZero);
        }

        if (def.SkillId == "firemaking"
            && _skillTree.HasSignatureAbility(player, "woodcutting", SkillTreeSignatureAbility.KindlingMaster))
        {
            effectiveXp = (long)Math.Round(effectiveXp * (1 + KindlingMasterXpBonus), MidpointRounding.AwayFromZero);
        }

        if (GetHeadStartBonus(player, def.SkillId))
        {
            effectiveXp = (long)Math.Round(effectiveXp * (1 + HeadStartXpBonus), MidpointRounding.AwayFromZero);
        }

        var equippedCompanion = GetEquippedCompanion(player, def.SkillId);
        if (equippedCompanion is not null)
        {
            var xpBonus = CompanionService.GetXpBonus(CompanionService.GetLevel(player, def.SkillId));
            if (xpBonus > 0)
            {
                effectiveXp = (long)Math.Round(effectiveXp * (1 + xpBonus), MidpointRounding.AwayFromZero);
            }
        }

        // Master Craftsman doubles the already multiplied total, as the last step.
        if (_skillTree.HasSignatureAbility(player, def.SkillId, SkillTreeSignatureAbility.MasterCraftsman)
            && _rng.NextDouble() < MasterCraftsmanDoubleXpChance)
        {
            effectiveXp *= 2;
        }

        // The same amount feeds skill experience, activity proficiency and, with a companion
        // equipped, companion experience.
        _skills.AddExperience(player, def.SkillId, effectiveXp, now);
        _proficiency.AddExperience(player, def.Id, effectiveXp, now);

        if (equippedCompanion is not null)
        {
            _companions.AddExperience(player, def.SkillId, effectiveXp, now);
        }

        // Each successful repetition raises one progress event with count 1.
        player.Events.Add(new ActivityProgressedEvent(player.Id, def.Id, 1, def.Category));

        // Fire time is scaled by the proficiency, skill-tree and Kindling Master bonuses added
        // together. Inferno's 5% roll quadruples the base before that, so 30 s with a 0.15 bonus
        // and Inferno gives 120 × 1.15 = 138 s, subject to the cap in ExtendFire.
        if (def.FireSecondsGranted > 0)
        {
            var firemakingUpgradeBonus = upgradeBonus.FireSecondsBonus + skillTreeBonus.FireSecondsBonus;
            var kindlingMasterBonus = _skillTree.HasSignatureAbility(player, "woodcutting", SkillTreeSignatureAbility.KindlingMaster)
                ? KindlingMasterFireSecondsBonus
                : 0d;
            var effectiveFireSeconds = def.FireSecondsGranted;
            if (_skillTree.HasSignatureAbility(player, def.SkillId, SkillTreeSignatureAbility.Inferno) && _rng.NextDouble() < 0.05)
            {
                effectiveFireSeconds *= 4.0;
            }

            ExtendFire(player, effectiveFireSeconds * (1d + firemakingUpgradeBonus + kindlingMasterBonus), now);
        }

        if (equippedPouch is not null)
        {
            // Each action with a matching pouch spends one charge. At zero, the ammo slot empties
            // and the charge count is clamped to 0.
            player.Equipment.PouchCharge--;

            if (player.Equipment.PouchCharge <= 0)
            {
                player.Equipment.Slots[EquipmentSlot.Ammo] = null;
                player.Equipment.PouchCharge = 0;
                player.Events.Add(new PouchDepletedEvent(player.Id, equippedPouch.ItemId));
            }
        }

        return true;
    }

    /// <summary>
    /// Only fletching recipes with at least one tiered ingredient differ from the plain inputs.
    /// Each tiered ingredient becomes the selected tier's item with the ingredient's quantity, and
    /// the others pass through unchanged.
    /// </summary>
    public static IReadOnlyList<ActivityInput> ResolveEffectiveInputs(IActivityDefinition def, Player player)
    {
        if (def is not FletchingItemDef fl || fl.Ingredients is null)
        {
            return def.Inputs;
        }

        var hasAnyTiered = fl.Ingredients.Any(i => i.Tiers is not null);


        if (!hasAnyTiered)
        {
            return def.Inputs;
        }

        return fl.Ingredients.Select(ing => ing.Tiers is null ? new ActivityInput(ing.ItemId, ing.Quantity) : new ActivityInput(ResolveSelectedTier(def, player, ing).ItemId, ing.Quantity)).ToList();
    }
    /// <summary>
    /// For tiered fletching recipes, the defined outputs are replaced by one certain output of the
    /// recipe item. Its quantity comes from the first tiered ingredient's selected tier.
    /// </summary>
    public static IReadOnlyList<ActivityOutput> ResolveEffectiveOutputs(IActivityDefinition def, Player player)
    {
        if (def is not FletchingItemDef fl || fl.Ingredients is null)
        {
            return def.Outputs;
        }

        var tieredIng = fl.Ingredients.FirstOrDefault(i => i.Tiers is not null);


        if (tieredIng is null)
        {
            return def.Outputs;
        }

        var tier = ResolveSelectedTier(def, player, tieredIng);

        return [new ActivityOutput(fl.Id, tier.OutputQuantity, tier.OutputQuantity, 1)];
    }
    /// <summary>
    /// Selections are keyed by activity id, not by ingredient, so every tiered ingredient of a
    /// recipe looks up the same stored item id. A missing or unmatched selection falls back to the
    /// first tier. Both callers pass only ingredients whose Tiers is non-null.
    /// </summary>
    private static IngredientTier ResolveSelectedTier(IActivityDefinition def, Player player, CraftingIngredient ing)
    {
        var selectedId = player.IngredientTierSelections.GetValueOrDefault(def.Id, ing.Tiers![0].ItemId);

        return ing.Tiers.FirstOrDefault(t => t.ItemId == selectedId) ?? ing.Tiers[0];
    }

    /// <summary>
    /// Extends from the current expiry while the fire burns, or from now once it is out, so
    /// remaining time is kept but an expired fire starts fresh. The result is capped at now plus
    /// the maximum duration and any cap boost.
    /// </summary>
    private static void ExtendFire(Player player, double seconds, DateTime now)
    {
        var current = player.Firemaking.FireExpiresAt > now ? player.Firemaking.FireExpiresAt : now;
        var max = now + FiremakingState.MaxDuration + FireCapBoost.TotalBonus(player, now);
        var extended = current + TimeSpan.FromSeconds(seconds);
        player.Firemaking.FireExpiresAt = extended > max ? max : extended;
    }
}
