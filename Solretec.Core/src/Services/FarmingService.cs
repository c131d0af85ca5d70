/*
 * Plants a herb in a named patch and sets when it can be harvested, then raises a planted event.
 * Planting is refused if the herb is unknown, the skill level is too low, every unlocked patch is
 * in use, or the patch id is already taken. The other methods remove a patch or toggle its compost
 * flag.
 */
namespace Solretec.Core.Services;

using System;
using System.Linq;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

public sealed class FarmingService(IFarmingDefinitionRepository definitions)
{
    public const string CompostItemId = "fish_offal";
    public const double CompostOutputChanceBonus = 0.1;

    public bool PlantHerb(Player player, string herbId, string patchId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var herb = definitions.GetById(herbId);
        if (herb is null)
        {
            return false;
        }

        // A missing skill record counts as level 1.
        var level = player.Skills.All.TryGetValue(herb.SkillId, out var sp) ? sp.Level : 1;
        if (level < herb.RequiredLevel)
        {
            return false;
        }

        // Capacity counts planted patches: with 3 unlocked and 3 planted, planting is refused.
        if (player.Farming.Patches.Count >= player.Farming.UnlockedPatches)
        {
            return false;
        }

        if (player.Farming.Patches.Any(p => p.PatchId == patchId))
        {
            return false;
        }

        var boost = SkillSpeedBoost.TotalBonus(player, herb.SkillId, now);
        // A boost of 0.5 turns 60 seconds into 60 / 1.5 = 40. A boost of zero or less leaves the
        // base time.
        var actionSeconds = boost <= 0
            ? herb.SecondsPerAction
            : herb.SecondsPerAction / (1 + boost);

        player.Farming.Patches.Add(new GrowingPatch
        {
            PatchId = patchId,
            HerbId = herbId,
            PlantedAt = now,
            HarvestableAt = now.AddSeconds(actionSeconds),
        });

        player.Events.Add(new HerbPlantedEvent(player.Id, patchId, herbId));
        return true;
    }

    public void ClearPatch(Player player, string patchId)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Removes every patch with this id, and does nothing if none match.
        player.Farming.Patches.RemoveAll(p => p.PatchId == patchId);
    }

    public bool SetUseCompost(Player player, string patchId, bool useCompost)
    {
        ArgumentNullException.ThrowIfNull(player);
        var patch = player.Farming.Patches.FirstOrDefault(p => p.PatchId == patchId);
        if (patch is null)
        {
            return false;
        }

        patch.UseCompost = useCompost;
        return true;
    }
}
