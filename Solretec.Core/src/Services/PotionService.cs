using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Drinks a potion: takes one from the inventory and applies every effect of its
/// <see cref="PotionEffectDef"/> until now plus its Duration.
/// </summary>
public sealed class PotionService
{
    private readonly IPotionEffectRepository _effects;
    private readonly InventoryService _inventory;

    public PotionService(IPotionEffectRepository effects, InventoryService inventory)
    {
        _effects = effects;
        _inventory = inventory;
    }

    /// <summary>
    /// Returns false, leaving the player untouched, for an unknown potion, while an effect of the
    /// same potion still lasts, or when the item cannot be removed from the inventory.
    /// </summary>
    public bool TryDrinkPotion(Player player, string itemId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        PotionEffectDef? def = _effects.GetById(itemId);
        if (def is null || IsActive(player, def, now)) return false;
        if (!_inventory.RemoveItem(player, itemId, 1)) return false;

        DateTime until = now + def.Duration;
        foreach (EquipmentStatBonus boost in def.Boosts)
        {
            player.CombatStats.Modifiers.Add(new StatModifier
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = itemId,
                SourceType = StatModifierSource.Potion,
                Stat = boost.Stat,
                Operation = boost.Operation,
                Value = boost.Value,
                ExpiresAt = until,
            });
        }

        if (def.SkillId is not null && def.SkillSpeedBonus != 0)
        {
            player.SkillSpeedBoosts.Add(new SkillSpeedBoost
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = itemId,
                SkillId = def.SkillId,
                Bonus = def.SkillSpeedBonus,
                ExpiresAt = until,
            });
        }

        if (def.FireCapBonusHours != 0)
        {
            player.FireCapBoosts.Add(new FireCapBoost
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = itemId,
                Bonus = TimeSpan.FromHours(def.FireCapBonusHours),
                ExpiresAt = until,
            });
        }

        // Each timed state slot holds one value, so a potion replaces whatever the slot held.
        PlayerState state = player.State;
        if (def.XpBonus != 0)
        {
            state.XpBoostBonus = def.XpBonus;
            state.XpBoostUntil = until;
        }

        if (def.CatchChanceReduction != 0)
        {
            state.ThievingCatchChanceReductionBonus = def.CatchChanceReduction;
            state.ThievingCatchChanceReductionUntil = until;
        }

        if (def.HuntingClothBonus != 0)
        {
            state.HuntingClothBonus = def.HuntingClothBonus;
            state.HuntingClothBonusUntil = until;
        }

        if (def.PrayerWardTier > 0)
        {
            player.Prayer.WardTier = def.PrayerWardTier;
            player.Prayer.WardExpiresAt = until;
        }

        if (def.PreventsPoison) state.PoisonImmunityUntil = until;
        if (def.CuresPoison) player.StatusEffects.RemoveAll(e => e.Type == StatusEffectType.Poisoned);
        return true;
    }

    // A potion stays active while anything it set still lasts: its stat modifiers, speed or
    // fire-cap boosts (matched by SourceId), or a timed state slot still holding its value.
    // AutoPotionSystem looks only at stat modifiers, so without this a potion with no Boosts would
    // be drunk again every tick.
    private static bool IsActive(Player player, PotionEffectDef def, DateTime now)
    {
        PlayerState s = player.State;
        return player.CombatStats.Modifiers.Any(m => m.SourceType == StatModifierSource.Potion &&
                   m.SourceId == def.ItemId && (m.ExpiresAt is null || m.ExpiresAt > now))
            || player.SkillSpeedBoosts.Any(b => b.SourceId == def.ItemId && (b.ExpiresAt is null || b.ExpiresAt > now))
            || player.FireCapBoosts.Any(b => b.SourceId == def.ItemId && (b.ExpiresAt is null || b.ExpiresAt > now))
            || (def.XpBonus != 0 && s.XpBoostBonus == def.XpBonus && s.XpBoostUntil > now)
            || (def.CatchChanceReduction != 0 && s.ThievingCatchChanceReductionBonus == def.CatchChanceReduction &&
                s.ThievingCatchChanceReductionUntil > now)
            || (def.HuntingClothBonus != 0 && s.HuntingClothBonus == def.HuntingClothBonus && s.HuntingClothBonusUntil > now)
            || (def.PrayerWardTier > 0 && player.Prayer.WardTier == def.PrayerWardTier && player.Prayer.WardExpiresAt > now)
            || (def.PreventsPoison && s.PoisonImmunityUntil > now);
    }
}
