namespace Solretec.Core.Services;

using System;
using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

/// <summary>
/// Moves items between the inventory and equipment slots and keeps equipment-sourced stat modifiers
/// in step with what is worn; each Equip path rolls the inventory back when a later step refuses.
/// </summary>
public sealed class EquipmentService
{
    /// <summary>
    /// Pouch charge cap is MaxCharges times this; for example, a 50-charge pouch tops out at 1000
    /// charge.
    /// </summary>
    public const int MaxPouchStacks = 20;

    private readonly IEquipmentDefinitionRepository _definitions;
    private readonly InventoryService _inventory;
    private readonly IPouchDefinitionRepository _pouches;

    public EquipmentService(IEquipmentDefinitionRepository definitions, InventoryService inventory, IPouchDefinitionRepository pouches)
    {
        _definitions = definitions;
        _inventory = inventory;
        _pouches = pouches;
    }

    public static string RequiredSkillFor(EquipmentSlot slot) => slot switch
    {
        EquipmentSlot.Weapon or EquipmentSlot.Ammo => "attack",
        _ => "defence",
    };

    public static IReadOnlyList<string> RequiredSkillsFor(EquipmentDef def)
    {
        ArgumentNullException.ThrowIfNull(def);
        // A definition with GatedSkillIds replaces the slot's default skill entirely rather than
        // adding to it.
        return def.GatedSkillIds ?? [RequiredSkillFor(def.Slot)];
    }

    public static string RequiredSkillLabel(EquipmentDef def)
    {
        var labels = RequiredSkillsFor(def).Select(CapitalizeSkillId).ToList();
        // Three skills read "Attack, Defence & X"; one reads as itself; an empty list gives an
        // empty string.
        return labels.Count > 1
            ? string.Join(", ", labels.Take(labels.Count - 1)) + " & " + labels[^1]
            : labels.FirstOrDefault() ?? "";
    }

    private static string CapitalizeSkillId(string skillId)
        => skillId.Length == 0 ? skillId : char.ToUpperInvariant(skillId[0]) + skillId[1..];

    /// <summary>
    /// Rings are declared as Ring1; fill Ring1, then Ring2, and when both are taken the ring in
    /// Ring1 is swapped out.
    /// </summary>
    private static EquipmentSlot ResolveTargetSlot(Player player, EquipmentSlot declaredSlot)
    {
        if (declaredSlot != EquipmentSlot.Ring1)
        {
            return declaredSlot;
        }

        if (player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Ring1) is null)
        {
            return EquipmentSlot.Ring1;
        }

        return player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Ring2) is null
            ? EquipmentSlot.Ring2
            : EquipmentSlot.Ring1;
    }

    public static bool MeetsLevelRequirement(Player player, EquipmentDef def)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(def);

        // Every gated skill's level must satisfy the requirement (a missing skill record is treated as level 1).
        return RequiredSkillsFor(def).All(skillId =>
            (player.Skills.All.TryGetValue(skillId, out var sp) ? sp.Level : 1) >= def.RequiredLevel);
    }

    public bool Unequip(Player player, EquipmentSlot slot)
    {
        ArgumentNullException.ThrowIfNull(player);
        var itemId = player.Equipment.Slots.GetValueOrDefault(slot);
        if (itemId is null)
        {
            // An empty slot counts as a successful unequip, so equip paths can call this
            // unconditionally.
            return true;
        }

        // Pouch backpack tracking lives in a separate single field, untouched by the return-to-inventory logic below.
        if (_pouches.GetByItemId(itemId) is not null)
        {
            // Pouch charge is discarded rather than returned; no pouch item goes back to the bag
            // and its stat modifiers are removed.
            player.Equipment.Slots[slot] = null;
            player.Equipment.PouchCharge = 0;
            player.CombatStats.Modifiers.RemoveAll(m => m.SourceType == StatModifierSource.Equipment && m.SourceId == itemId);
            return true;
        }

        // A stat-rolled unique must go back to the inventory as its OWN stack, not merge into native
        // stacks of the same BaseItemId, so its space check is made for the unique instance.
        var uniqueInstanceToReturn = player.Equipment.UniqueSlots.GetValueOrDefault(slot);
        var hasSpace = uniqueInstanceToReturn is not null
            ? _inventory.HasSpaceForUnique(player, uniqueInstanceToReturn.Value)
            : _inventory.HasSpaceFor(player, itemId);
        if (!hasSpace)
        {
            return false;
        }

        // Ammo returns its whole loaded count; every other slot holds exactly one item.
        var qty = slot == EquipmentSlot.Ammo ? player.Equipment.AmmoQuantity : 1;
        player.Equipment.Slots[slot] = null;
        player.Equipment.UniqueSlots[slot] = null;
        if (slot == EquipmentSlot.Ammo)
        {
            player.Equipment.AmmoQuantity = 0;
        }

        // Removes every modifier sourced from this item id, then re-applies the base bonuses for
        // each other slot still holding the same id (both rings).
        player.CombatStats.Modifiers.RemoveAll(m => m.SourceType == StatModifierSource.Equipment && m.SourceId == itemId);
        var stillWorn = player.Equipment.Slots.Count(s => s.Value == itemId);
        var wornDef = stillWorn > 0 ? _definitions.GetById(itemId) : null;
        for (var i = 0; i < stillWorn && wornDef is not null; i++)
        {
            ApplyStatModifiers(player, itemId, wornDef.StatBonuses);
        }
        if (uniqueInstanceToReturn is { } uid)
        {
            // The unique's rolled bonuses are layered in as their own unique-instance-keyed modifiers
            // on top of the base item's own (see EquipUnique) — clear both keys, not just the base one.
            player.CombatStats.Modifiers.RemoveAll(m => m.SourceType == StatModifierSource.Equipment && m.SourceId == uid.ToString());
        }

        // Ammo loaded at zero returns nothing to the bag.
        if (qty > 0)
        {
            if (uniqueInstanceToReturn is { } instanceId)
            {
                _inventory.ReturnUniqueItemToBag(player, instanceId);
            }
            else
            {
                _inventory.AddItem(player, itemId, qty);
            }
        }

        return true;
    }

    public bool EquipUnique(Player player, Guid uniqueInstanceId)
    {
        ArgumentNullException.ThrowIfNull(player);

        var instance = player.UniqueItems.FirstOrDefault(u => u.Id == uniqueInstanceId);
        var stack = player.Inventory.Items.FirstOrDefault(x => x.UniqueInstanceId == uniqueInstanceId);
        if (instance is null || stack is null)
        {
            return false;
        }

        var def = _definitions.GetById(instance.BaseItemId);
        if (def is null || def.Slot == EquipmentSlot.Ammo || !MeetsLevelRequirement(player, def))
        {
            return false;
        }

        // The unique leaves the bag before Unequip runs, so the freed space is available to
        // whatever comes off the target slot.
        stack.Amount--;
        var stackRemoved = stack.Amount <= 0;
        if (stackRemoved)
        {
            player.Inventory.Items.Remove(stack);
        }

        // Undoes the decrement and re-adds the same stack object if it was dropped.
        void RestoreInventory()
        {
            stack.Amount++;
            if (stackRemoved)
            {
                player.Inventory.Items.Add(stack);
            }
        }

        var target = ResolveTargetSlot(player, def.Slot);
        var previousItemId = player.Equipment.Slots.GetValueOrDefault(target);
        var previousUniqueId = player.Equipment.UniqueSlots.GetValueOrDefault(target);
        if (!Unequip(player, target))
        {
            RestoreInventory();
            return false;
        }

        // Runs after the target slot is cleared; a failed second unequip puts the first item back.
        if (!ClearTwoHandedConflict(player, def))
        {
            ReequipDisplaced(player, previousItemId, previousUniqueId);
            RestoreInventory();
            return false;
        }

        player.Equipment.Slots[target] = instance.BaseItemId;
        player.Equipment.UniqueSlots[target] = instance.Id;
        // Base bonuses are keyed by item id and rolled bonuses by instance id; Unequip and
        // SwitchSet rely on both keys.
        ApplyStatModifiers(player, instance.BaseItemId, def.StatBonuses);
        ApplyStatModifiers(player, instance.Id.ToString(), instance.Bonuses);
        return true;
    }

    // Puts the item that Unequip took off a slot back in it, so its bag space is free again.
    private void ReequipDisplaced(Player player, string? itemId, Guid? uniqueInstanceId)
    {
        if (uniqueInstanceId is { } uid)
        {
            EquipUnique(player, uid);
        }
        else if (itemId is not null)
        {
            Equip(player, itemId);
        }
    }

    private static void ApplyStatModifiers(Player player, string sourceId, IEnumerable<EquipmentStatBonus> bonuses)
    {
        foreach (var bonus in bonuses)
        {
            player.CombatStats.Modifiers.Add(new StatModifier
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = sourceId,
                SourceType = StatModifierSource.Equipment,
                Stat = bonus.Stat,
                Operation = bonus.Operation,
                Value = bonus.Value,
            });
        }
    }

    public void SwitchSet(Player player, int setIndex)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Out-of-range or already-active indices are ignored silently.
        if (setIndex < 0 || setIndex >= player.Equipment.Sets.Count || setIndex == player.Equipment.ActiveSetIndex)
        {
            return;
        }

        // Rebuilds every equipment modifier from scratch from the slots now visible, so modifiers
        // never carry over between sets.
        player.CombatStats.Modifiers.RemoveAll(m => m.SourceType == StatModifierSource.Equipment);
        player.Equipment.ActiveSetIndex = setIndex;
        foreach (var (slot, itemId) in player.Equipment.Slots)
        {
            if (itemId is null)
            {
                continue;
            }

            // Items with no definition stay equipped but contribute no modifiers.
            var def = _definitions.GetById(itemId);
            if (def is null)
            {
                continue;
            }

            ApplyStatModifiers(player, itemId, def.StatBonuses);
            if (player.Equipment.UniqueSlots.GetValueOrDefault(slot) is { } uniqueInstanceId)
            {
                var instance = player.UniqueItems.FirstOrDefault(u => u.Id == uniqueInstanceId);
                if (instance is not null)
                {
                    ApplyStatModifiers(player, instance.Id.ToString(), instance.Bonuses);
                }
            }
        }
    }

    // Equipping a two-handed weapon forces the off-hand empty; equipping a shield forces any equipped
    // two-handed weapon off instead — either way, at most one of the two items coexists at a time.
    private bool ClearTwoHandedConflict(Player player, EquipmentDef def)
    {
        if (def.Slot == EquipmentSlot.Weapon && def.IsTwoHanded)
        {
            return Unequip(player, EquipmentSlot.Shield);
        }

        if (def.Slot == EquipmentSlot.Shield && IsTwoHandedWeaponEquipped(player))
        {
            return Unequip(player, EquipmentSlot.Weapon);
        }

        return true;
    }

    private bool IsTwoHandedWeaponEquipped(Player player)
    {
        var weaponId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Weapon);
        // An unknown weapon definition counts as one-handed.
        return weaponId is not null && _definitions.GetById(weaponId)?.IsTwoHanded == true;
    }

    public bool Equip(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        var def = _definitions.GetById(itemId);
        if (def is null || !MeetsLevelRequirement(player, def))
        {
            return false;
        }

        // Ammo skips the one-item removal below; both ammo paths take their own quantities from
        // the inventory.
        if (def.Slot == EquipmentSlot.Ammo)
        {
            var pouchDef = _pouches.GetByItemId(itemId);
            return pouchDef is null ? EquipAmmo(player, def, itemId) : EquipPouch(player, def, itemId, pouchDef);
        }

        // The item is taken before the slot is cleared, mirroring EquipUnique's ordering and
        // rollback.
        if (!_inventory.RemoveItem(player, itemId, 1))
        {
            return false;
        }

        var slot = ResolveTargetSlot(player, def.Slot);
        var previousItemId = player.Equipment.Slots.GetValueOrDefault(slot);
        var previousUniqueId = player.Equipment.UniqueSlots.GetValueOrDefault(slot);
        if (!Unequip(player, slot))
        {
            _inventory.AddItem(player, itemId, 1);
            return false;
        }

        if (!ClearTwoHandedConflict(player, def))
        {
            ReequipDisplaced(player, previousItemId, previousUniqueId);
            _inventory.AddItem(player, itemId, 1);
            return false;
        }

        player.Equipment.Slots[slot] = itemId;
        foreach (var bonus in def.StatBonuses)
        {
            player.CombatStats.Modifiers.Add(new StatModifier
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = itemId,
                SourceType = StatModifierSource.Equipment,
                Stat = bonus.Stat,
                Operation = bonus.Operation,
                Value = bonus.Value,
            });
        }

        return true;
    }

    private bool EquipAmmo(Player player, EquipmentDef def, string itemId)
    {
        // The whole held amount is always loaded, never a part of it.
        var held = _inventory.GetQuantity(player, itemId);
        if (held <= 0)
        {
            return false;
        }

        // Already wearing this exact ammo type: re-equip is purely additive — the whole inventory
        // amount tops up the existing loaded pile rather than forcing an Unequip/Equip round trip.
        if (player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Ammo) == itemId)
        {
            if (!_inventory.RemoveItem(player, itemId, held))
            {
                return false;
            }

            player.Equipment.AmmoQuantity += held;
            return true;
        }

        // Different ammo (or nothing equipped yet): swap fully, loading the whole held amount.
        if (!_inventory.RemoveItem(player, itemId, held))
        {
            return false;
        }

        if (!Unequip(player, EquipmentSlot.Ammo))
        {
            _inventory.AddItem(player, itemId, held);
            return false;
        }

        player.Equipment.Slots[EquipmentSlot.Ammo] = itemId;
        player.Equipment.AmmoQuantity = held;

        foreach (var bonus in def.StatBonuses)
        {
            player.CombatStats.Modifiers.Add(new StatModifier
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = itemId,
                SourceType = StatModifierSource.Equipment,
                Stat = bonus.Stat,
                Operation = bonus.Operation,
                Value = bonus.Value,
            });
        }

        return true;
    }

    private bool EquipPouch(Player player, EquipmentDef def, string itemId, PouchDef pouchDef)
    {
        // Already wearing this same pouch: re-equip is purely additive — consume ONE pouch item and
        // add its full charge capacity to the equipped pouch's charge, up to the stack cap.
        if (player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Ammo) == itemId)
        {
            // Refuses once at or above the cap; a single top-up may still push charge past it by
            // up to MaxCharges less one.
            if (player.Equipment.PouchCharge >= pouchDef.MaxCharges * MaxPouchStacks)
            {
                return false;
            }

            if (!_inventory.RemoveItem(player, itemId, 1))
            {
                return false;
            }

            player.Equipment.PouchCharge += pouchDef.MaxCharges;
            return true;
        }

        if (!_inventory.RemoveItem(player, itemId, 1))
        {
            return false;
        }

        if (!Unequip(player, EquipmentSlot.Ammo))
        {
            _inventory.AddItem(player, itemId, 1);
            return false;
        }

        player.Equipment.Slots[EquipmentSlot.Ammo] = itemId;
        // A fresh pouch starts at one pouch's worth of charge, replacing whatever was equipped.
        player.Equipment.PouchCharge = pouchDef.MaxCharges;

        foreach (var bonus in def.StatBonuses)
        {
            player.CombatStats.Modifiers.Add(new StatModifier
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = itemId,
                SourceType = StatModifierSource.Equipment,
                Stat = bonus.Stat,
                Operation = bonus.Operation,
                Value = bonus.Value,
            });
        }

        return true;
    }

    // Read-only mirror of EquipPouch's "already wearing this exact pouch, can't take another point"
    // branch — lets the client grey out Equip up front rather than only discovering it at the
    // server's response.
    public bool IsPouchAtStackCap(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);
        var pouchDef = _pouches.GetByItemId(itemId);
        if (pouchDef is null || player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Ammo) != itemId)
        {
            return false;
        }

        return player.Equipment.PouchCharge >= pouchDef.MaxCharges * MaxPouchStacks;
    }
}
