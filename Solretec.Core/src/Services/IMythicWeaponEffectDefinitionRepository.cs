/*
 * Finds the mythic weapon effect for an item id; result may be null.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IMythicWeaponEffectDefinitionRepository
{
    MythicWeaponEffectDef? GetByItemId(string itemId);
}
