/*
 * Looks up one spell definition by spell id; the result may be null.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface ISpellDefinitionRepository
{
    SpellDef? GetById(string spellId);
}
