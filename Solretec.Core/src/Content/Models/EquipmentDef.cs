/*
 * Immutable record describing an equippable item: its slot, stat bonuses, required level, optional
 * gated skill IDs and two-handedness.
 */
using System.Collections.Generic;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Content.Models;

public record EquipmentDef(
    string ItemId,
    EquipmentSlot Slot,
    IReadOnlyList<EquipmentStatBonus> StatBonuses,
    int RequiredLevel,
    IReadOnlyList<string>? GatedSkillIds = null,
    bool IsTwoHanded = false
);
