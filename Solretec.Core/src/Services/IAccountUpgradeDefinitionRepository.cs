/*
 * Finds the account upgrade definition for a shop item id; nullable result.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IAccountUpgradeDefinitionRepository
{
    AccountUpgradeDef? GetById(string itemId);
}
