/*
 * Declares the item categories and rarity tiers used to classify items.
 */
namespace Solretec.Core.Skills
{
    // Enums for your items
	public enum ItemCategory
	{
		Mining, Woodcutting, Smelting, Smithing, Fletching, Farming, Fishing, Cooking, Crafting, Shop, Loot, Alchemy, Tool, Tailoring, Runecrafting, Cosmetic,
		Companion
	}

	/// <summary>
	/// Values follow declaration order, from 0 for Common to 5 for Mythic.
	/// </summary>
	public enum Rarity { Common, Uncommon, Rare, Epic, Legendary, Mythic }
}
