/*
 * Holds three equipment sets as parallel lists indexed by set number. ActiveSetIndex selects the
 * entry that the JsonIgnore shortcut properties read and write. Only the lists and the index are
 * serialized.
 */
using System.Text.Json.Serialization;

namespace Solretec.Core.PlayerModel;

public sealed class Equipment
{
    private const int SetCount = 3;

    public List<Dictionary<EquipmentSlot, string?>> Sets { get; set; } =
        Enumerable.Range(0, SetCount).Select(_ => new Dictionary<EquipmentSlot, string?>()).ToList();

    public List<int> AmmoQuantities { get; set; } = Enumerable.Range(0, SetCount).Select(_ => 0).ToList();
    public List<int> PouchCharges { get; set; } = Enumerable.Range(0, SetCount).Select(_ => 0).ToList();

    /// <summary>
    /// Per set and slot, the unique item instance equipped there, if any.
    /// </summary>
    public List<Dictionary<EquipmentSlot, Guid?>> EquippedUniqueInstanceIds { get; set; } =
        Enumerable.Range(0, SetCount)
            .Select(_ => new Dictionary<EquipmentSlot, Guid?>())
            .ToList();

    /// <summary>
    /// Must stay within 0 to 2 and below each list's Count, or every shortcut throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public int ActiveSetIndex { get; set; }

    [JsonIgnore]
    public Dictionary<EquipmentSlot, Guid?> UniqueSlots => EquippedUniqueInstanceIds[ActiveSetIndex];

    [JsonIgnore]
    public Dictionary<EquipmentSlot, string?> Slots => Sets[ActiveSetIndex];

    [JsonIgnore]
    public int AmmoQuantity
    {
        get => AmmoQuantities[ActiveSetIndex];
        set => AmmoQuantities[ActiveSetIndex] = value;
    }

    [JsonIgnore]
    public int PouchCharge
    {
        get => PouchCharges[ActiveSetIndex];
        set => PouchCharges[ActiveSetIndex] = value;
    }
}
