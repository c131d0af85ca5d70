/*
 * While the player is in combat, it first activates any prayers from the selected style group's
 * loadout that are not already active. It then drains prayer points for the minutes since
 * LastDrainAt at the summed per-minute rate of the active prayers. That rate is cut by the cape,
 * bone proficiency and ward reductions, capped together at 100%. When points reach zero, it strips
 * every prayer stat modifier and clears the active prayers.
 */
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

public sealed class PrayerDrainSystem : IGameSystem
{
    private readonly IPrayerDefinitionRepository _definitions;
    private readonly ISkillCapeDefinitionRepository _skillCapes;
    private readonly ProficiencyService _proficiency;
    private readonly PrayerService _prayer;

    public PrayerDrainSystem(
        IPrayerDefinitionRepository definitions,
        ISkillCapeDefinitionRepository skillCapes,
        ProficiencyService proficiency,
        PrayerService prayer)
    {
        _definitions = definitions;
        _skillCapes = skillCapes;
        _proficiency = proficiency;
        _prayer = prayer;
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        CombatStyleGroup styleGroup = player.Combat.SelectedStyle.ToGroup();
        if (player.Combat.IsInCombat &&
            player.CombatStyleLoadouts.TryGetValue(styleGroup, out CombatStyleLoadout? loadout))
        {
            foreach (string prayerId in loadout.PrayerIds)
            {
                // This runs on every in-combat tick, so a loadout prayer that is no longer active
                // gets ActivatePrayer called again.
                if (!player.Prayer.ActivePrayerIds.Contains(prayerId))
                    _prayer.ActivatePrayer(player, prayerId);
            }
        }

        if (player.Prayer.ActivePrayerIds.Count == 0)
        {
            // Advancing the timestamp while no prayer is active keeps idle time from being charged
            // once a prayer is switched on.
            player.Prayer.LastDrainAt = now;
            return;
        }

        TimeSpan elapsed = now - player.Prayer.LastDrainAt;
        double minutes = elapsed.TotalMinutes;
        // A zero or negative gap leaves both the points and LastDrainAt as they are.
        if (minutes <= 0) return;

        double drainPerMinute = player.Prayer.ActivePrayerIds
            .Select(id => _definitions.GetById(id))
            .Where(def => def is not null)
            .Sum(def => def!.DrainPerMinute);

        string? cloakItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Cloak);
        SkillCapeDef? cape = cloakItemId is null ? null : _skillCapes.GetByItemId(cloakItemId);
        double capeReduction = cape is not null && cape.SkillIds.Contains("prayer")
            ? cape.PrayerDrainReduction
            : 0;

        // Every bone's proficiency level contributes its reduction, whichever bone is in use.
        double boneReduction = ContentDatabase.PrayerBones.Sum(bone =>
            _proficiency
                .GetProductionBonus(bone, ProficiencyService.GetLevel(player, bone.Id))
                .PrayerDrainReductionBonus);

        double wardReduction = player.Prayer.WardExpiresAt is { } wardExpiresAt && wardExpiresAt > now
            ? ContentDatabase.PrayerWardTiers.FirstOrDefault(t => t.Tier == player.Prayer.WardTier)?.DrainReductionBonus ?? 0
            : 0;

        // For example, a drain of 10 per minute with reductions of 0.2, 0.1 and 0.3 becomes 4 per
        // minute, and reductions totalling 1 or more stop the drain.
        drainPerMinute *= 1.0 - Math.Min(1.0, capeReduction + boneReduction + wardReduction);

        player.Prayer.CurrentPoints = Math.Max(0, player.Prayer.CurrentPoints - drainPerMinute * minutes);
        player.Prayer.LastDrainAt = now;

        if (player.Prayer.CurrentPoints <= 0)
        {
            // Modifiers are removed by prayer id before the list is cleared, since the ids are
            // needed to match them.
            foreach (string id in player.Prayer.ActivePrayerIds)
            {
                player.CombatStats.Modifiers.RemoveAll(m =>
                    m.SourceType == StatModifierSource.Prayer && m.SourceId == id);
            }

            player.Prayer.ActivePrayerIds.Clear();
        }
    }
}
