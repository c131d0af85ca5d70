/*
 * Record of a consumable item's heal and prayer restore amounts, both defaulting to zero.
 */
namespace Solretec.Core.Content.Models;

public record ConsumableDef(string ItemId, int HealAmount = 0, int PrayerRestoreAmount = 0)
{
    
}
