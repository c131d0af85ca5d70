/*
 * Thieving target definition lookup by target id; the result may be null.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

public interface IThievingDefinitionRepository
{
    ThievingTargetDef? GetById(string targetId);
}
