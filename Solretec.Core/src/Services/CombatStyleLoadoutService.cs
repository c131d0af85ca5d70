using Solretec.Core.Combat;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

public sealed class CombatStyleLoadoutService
{
    private readonly PrayerService _prayer;

    public CombatStyleLoadoutService(PrayerService prayer)
    {
        _prayer = prayer;
    }

    // Updates the group-scoped parts of the current loadout from the live state,
    // but intentionally NOT prayers — prayers are decoupled and edited live only.
    public void RecordCurrentState(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        var group = player.Combat.SelectedStyle.ToGroup();
        // A missing loadout is created and stored, so recording always leaves an entry for the
        // active group.
        var loadout = player.CombatStyleLoadouts.GetValueOrDefault(group) ?? new CombatStyleLoadout();
        player.CombatStyleLoadouts[group] = loadout;

        loadout.SpellId = player.Combat.SelectedSpellId;
        loadout.AutoEatEnabled = player.AutoEat.Enabled;
        loadout.AutoEatThresholdPercent = player.AutoEat.ThresholdPercent;
        // Lists are copied so later changes to live settings don't alter the saved loadout.
        loadout.AutoEatItemIds = [.. player.AutoEat.SelectedItemIds];
        loadout.SelectedAutoEatPresetId = player.AutoEat.ActivePresetId;
        loadout.AutoPotionEnabled = player.AutoPotion.Enabled;
        loadout.AutoPotionItemIds = [.. player.AutoPotion.SelectedItemIds];
    }

    // Prayers are decoupled from style loadouts and edited live via
    // ToggleDesiredPrayer; this just records the current prayers for the
    // active group. It never deactivates anything.
    public void SyncPrayersFromLiveState(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        CombatStyleGroup group = player.Combat.SelectedStyle.ToGroup();
        CombatStyleLoadout loadout = player.CombatStyleLoadouts.GetValueOrDefault(group) ?? new CombatStyleLoadout();
        player.CombatStyleLoadouts[group] = loadout;

        loadout.PrayerIds = [.. player.Prayer.ActivePrayerIds];
    }

    // Toggles a prayer in the active group's recorded set without touching the
    // live prayers. Returns true if the prayer is now in the set, false if it
    // was removed.
    public bool ToggleDesiredPrayer(Player player, string prayerId)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(prayerId);

        CombatStyleGroup group = player.Combat.SelectedStyle.ToGroup();
        CombatStyleLoadout loadout = player.CombatStyleLoadouts.GetValueOrDefault(group) ?? new CombatStyleLoadout();
        player.CombatStyleLoadouts[group] = loadout;

        // Remove returning true means it was present; the prayer is not added back.
        if (loadout.PrayerIds.Remove(prayerId))
        {
            return false;
        }

        loadout.PrayerIds.Add(prayerId);
        return true;
    }

    public void ApplyGroup(Player player, CombatStyleGroup group)
    {
        ArgumentNullException.ThrowIfNull(player);

        // A missing loadout is used as defaults but not stored in the dictionary.
        var loadout = player.CombatStyleLoadouts.GetValueOrDefault(group) ?? new CombatStyleLoadout();

        // All live prayers are turned off first so prayers from the previous group don't remain
        // active alongside the loaded set.
        _prayer.DeactivateAll(player);
        foreach (string prayerId in loadout.PrayerIds)
        {
            _prayer.ActivatePrayer(player, prayerId);
        }

        // Non-magic groups always clear the spell, even if their loadout holds one.
        player.Combat.SelectedSpellId = group == CombatStyleGroup.Magic ? loadout.SpellId : null;
        player.AutoEat.Enabled = loadout.AutoEatEnabled;
        player.AutoEat.ThresholdPercent = loadout.AutoEatThresholdPercent;
        // Copied so edits to live settings don't change the stored loadout.
        player.AutoEat.SelectedItemIds = [.. loadout.AutoEatItemIds];
        player.AutoEat.ActivePresetId = loadout.SelectedAutoEatPresetId;
        player.AutoPotion.Enabled = loadout.AutoPotionEnabled;
        player.AutoPotion.SelectedItemIds = [.. loadout.AutoPotionItemIds];
    }
}
