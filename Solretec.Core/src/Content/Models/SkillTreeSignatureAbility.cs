namespace Solretec.Core.Content.Models;

/// <summary>
/// The special ability a skill tree node grants; None is the zero default.
/// </summary>
public enum SkillTreeSignatureAbility
{
    None,
    Windfall,
    ForagersLuck,
    KindlingMaster,
    Inferno,
    MasterCraftsman,
    SmelterHeadStart,
    ChefsHeadStart,
    AlchemistHeadStart,
    SilentStep
}
