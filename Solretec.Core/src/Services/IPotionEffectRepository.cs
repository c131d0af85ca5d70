/*
 * Potion effect lookup by item id; PotionService checks it before drinking anything.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IPotionEffectRepository
{
    PotionEffectDef? GetById(string itemId);
}
