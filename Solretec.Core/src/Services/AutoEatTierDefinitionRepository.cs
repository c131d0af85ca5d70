/*
 * Indexes the ContentDatabase auto-eat tiers by their shop ItemId when the repository is built.
 * GetById returns the matching tier, or null when no tier matches.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public sealed class AutoEatTierDefinitionRepository : IAutoEatTierDefinitionRepository
{
    private readonly Dictionary<string, AutoEatTierDef> _index =
        ContentDatabase.AutoEatTiers.ToDictionary(t => t.ItemId);

    public AutoEatTierDef? GetById(string itemId) =>
        _index.TryGetValue(itemId, out AutoEatTierDef? t) ? t : null;
}
