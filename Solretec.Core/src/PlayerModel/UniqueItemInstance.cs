/*
 * A single unique item: a base item id plus extra stat bonuses, with a fresh Guid by default.
 */
using Solretec.Core.Content.Models;
using Solretec.Core.Skills;

namespace Solretec.Core.PlayerModel;

public sealed class UniqueItemInstance
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string BaseItemId { get; set; } = "";
    public List<EquipmentStatBonus> Bonuses { get; set; } = new();
}
