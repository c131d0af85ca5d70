namespace Solretec.Core.PlayerModel;

/// <summary>
/// Where an item is worn; Ring1 and Ring2 are two slots for the same kind of item.
/// </summary>
public enum EquipmentSlot
{
    Weapon,
    Shield,
    Ammo,
    Cloak,
    Necklace,
    Ring1,
    Ring2,
    Pet,
    Head,
    Body,
    Legs,
    Hands,
    Feet
}
