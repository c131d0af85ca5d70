namespace Solretec.Core.Services;

/// <summary>
/// Gear category of an equipment id for proficiency uniques; None never rolls uniques.
/// </summary>
public enum ProficiencyGearCategory
{
    None,
    Weapon,
    Armor,
    Jewelry
}
