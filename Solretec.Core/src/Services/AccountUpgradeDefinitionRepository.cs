/*
 * Builds an index of the content database's account upgrades, keyed by item id, once per instance
 * and answers lookups from it, giving null for unknown ids.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public sealed class AccountUpgradeDefinitionRepository : IAccountUpgradeDefinitionRepository
{
    /// <summary>
    /// ToDictionary throws if two upgrades share an ItemId.
    /// </summary>
    private readonly Dictionary<string, AccountUpgradeDef> _index =
        ContentDatabase.AccountUpgrades.ToDictionary(u => u.ItemId);

    public AccountUpgradeDef? GetById(string itemId) =>
        _index.TryGetValue(itemId, out var def) ? def : null;
}
