using System.Collections.Generic;
using Solretec.Core.Skills;

namespace Solretec.Core.Content.Models;

/// <summary>
/// Items without a category count as Materials; a missing description is empty, not null.
/// </summary>
public record ShopItemDef(
    string Id,
    string DisplayName,
    Rarity Rarity,
    string IconPath,
    string Description = "",
    ShopCategory Category = ShopCategory.Materials
);

/// <summary>
/// Perks default to zero or false, so a cape sets only what it grants. Record equality compares
/// SkillIds by reference: capes whose lists match but are separate instances are unequal.
/// </summary>
public record SkillCapeDef(
    string ItemId,
    IReadOnlyList<string> SkillIds,
    bool GatheringOverflow = false,
    double OutputChanceBonus = 0.0,
    double InputSkipChance = 0.0,
    double StunDurationReduction = 0.0,
    double StunSkipChance = 0.0,
    double PrayerDrainReduction = 0.0,
    double DeathItemLossReduction = 0.0,
    string? SecondarySkillId = null,       // secondary skill id
    double SecondaryOutputChanceBonus = 0.0 // output chance boost for the secondary skill
);

// Single career-tree node. Branch picks which line of the tree the node sits on.
// Multiple effect fields can be set on the same node.
public sealed record SkillTreeNodeDef(
    string Id,
    string SkillId,
    SkillTreeBranch Branch,
    int Cost,
    string DisplayName,
    string Description,
    double OutputChanceBonus    = 0.0,
    double SpeedBonus           = 0.0,
    double InputSkipChance      = 0.0,
    double FireSecondsBonus     = 0.0,
    string? RequiresNodeId      = null,
    SkillTreeSignatureAbility SignatureAbility = SkillTreeSignatureAbility.None
);
