/*
 * Immutable record that groups a list of alchemy potions under a tab with a required level.
 */
namespace Solretec.Core.Content.Models;

public record AlchemyTabDef(
    string Id,
    string DisplayName,
    int RequiredLevel,
    IReadOnlyList<AlchemyPotionDef> Potions)
{

}
