using Solretec.Core.Combat;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Turns prayers on and off and refills prayer points. An active prayer adds one
/// <see cref="StatModifier"/> per bonus, sourced Prayer with the prayer's id and no expiry;
/// PrayerDrainSystem removes exactly those when the points run out.
/// </summary>
public sealed class PrayerService
{
    private readonly IPrayerDefinitionRepository _prayers;
    private readonly IConsumableDefinitionRepository _consumables;
    private readonly InventoryService _inventory;

    public PrayerService(
        IPrayerDefinitionRepository prayers,
        IConsumableDefinitionRepository consumables,
        InventoryService inventory)
    {
        _prayers = prayers;
        _consumables = consumables;
        _inventory = inventory;
    }

    /// <summary>
    /// Maximum prayer points for a prayer level, ten per level like health per hitpoints level.
    /// </summary>
    public static int MaxPoints(int prayerLevel) => prayerLevel * 10;

    /// <summary>
    /// Returns true when the prayer is active afterwards. Refuses an unknown id, a player with no
    /// points, or a combat level below the prayer's RequiredLevel; an active prayer is left as is.
    /// </summary>
    public bool ActivatePrayer(Player player, string prayerId)
    {
        ArgumentNullException.ThrowIfNull(player);

        // PrayerDrainSystem calls this every tick in combat, so the common cases return early.
        if (player.Prayer.ActivePrayerIds.Contains(prayerId)) return true;
        if (player.Prayer.CurrentPoints <= 0) return false;

        PrayerDef? def = _prayers.GetById(prayerId);
        // RequiredLevel is a character level gate; the combat level stands for it.
        if (def is null || CombatLevelCalculator.Calculate(player) < def.RequiredLevel) return false;

        player.Prayer.ActivePrayerIds.Add(prayerId);
        foreach (PrayerStatBonus bonus in def.Bonuses)
        {
            player.CombatStats.Modifiers.Add(new StatModifier
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = prayerId,
                SourceType = StatModifierSource.Prayer,
                Stat = bonus.Stat,
                Operation = bonus.Operation,
                Value = bonus.Value,
            });
        }

        return true;
    }

    /// <summary>
    /// Turns one prayer off and removes the stat modifiers it applied; an inactive prayer is left as is.
    /// </summary>
    public void DeactivatePrayer(Player player, string prayerId)
    {
        ArgumentNullException.ThrowIfNull(player);
        player.CombatStats.Modifiers.RemoveAll(m => m.SourceType == StatModifierSource.Prayer && m.SourceId == prayerId);
        player.Prayer.ActivePrayerIds.Remove(prayerId);
    }

    public void DeactivateAll(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        player.CombatStats.Modifiers.RemoveAll(m => m.SourceType == StatModifierSource.Prayer);
        player.Prayer.ActivePrayerIds.Clear();
    }

    /// <summary>
    /// Refills the prayer points to the maximum for the player's prayer level.
    /// </summary>
    public void PrayAtAltar(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        player.Prayer.CurrentPoints = MaxPoints(GetPrayerLevel(player));
    }

    /// <summary>
    /// Consumes one <paramref name="itemId"/> to restore its PrayerRestoreAmount, capped at the
    /// maximum. Returns false, leaving the player untouched, when the item restores no prayer, the
    /// points are already full, or the item is not in the inventory.
    /// </summary>
    public bool TryRestoreWithItem(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        ConsumableDef? def = _consumables.GetById(itemId);
        if (def is null || def.PrayerRestoreAmount <= 0) return false;

        int max = MaxPoints(GetPrayerLevel(player));
        if (player.Prayer.CurrentPoints >= max) return false;
        if (!_inventory.RemoveItem(player, itemId, 1)) return false;

        player.Prayer.CurrentPoints = Math.Min(max, player.Prayer.CurrentPoints + def.PrayerRestoreAmount);
        return true;
    }

    // A player with no prayer skill entry counts as level 1.
    private static int GetPrayerLevel(Player player) =>
        player.Skills.All.TryGetValue("prayer", out SkillProgress? p) ? p.Level : 1;
}
