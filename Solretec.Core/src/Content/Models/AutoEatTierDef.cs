/*
 * Record that pairs an item id with a tier number and a price.
 */
namespace Solretec.Core.Content.Models;

public record AutoEatTierDef(string ItemId, int Tier, long Price)
{

}
