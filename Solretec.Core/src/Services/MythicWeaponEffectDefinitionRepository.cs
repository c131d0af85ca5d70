/*
 * Indexes mythic weapon effect definitions once from ContentDatabase by the item id they belong
 * to; GetByItemId returns null for items without one.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

using Solretec.Core.Content;

public sealed class MythicWeaponEffectDefinitionRepository : IMythicWeaponEffectDefinitionRepository
{
    private readonly Dictionary<string, MythicWeaponEffectDef> _index =
        ContentDatabase.MythicWeaponEffects.ToDictionary(d => d.ItemId);

    public MythicWeaponEffectDef? GetByItemId(string itemId)
        => _index.TryGetValue(itemId, out var d) ? d : null;
}
