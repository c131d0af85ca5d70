/*
 * Finds potion effect definitions by item id, using a dictionary built from
 * ContentDatabase.PotionEffects when the instance is created.
 */
namespace Solretec.Core.Services;

using System.Collections.Generic;
using System.Linq;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

public sealed class PotionEffectRepository : IPotionEffectRepository
{
    /// <summary>
    /// ToDictionary throws if two effects share an ItemId.
    /// </summary>
    private readonly Dictionary<string, PotionEffectDef> _index = ContentDatabase.PotionEffects.ToDictionary(p => p.ItemId);
    /// <summary>
    /// An unknown id returns null instead of throwing.
    /// </summary>
    public PotionEffectDef? GetById(string itemId) => !_index.TryGetValue(itemId, out var effect) ? null : effect;
}
