/*
 * Looks up an activity definition by id, returning null when none matches.
 */
namespace Solretec.Core.Activities;

public interface IActivityDefinitionRepository
{
    IActivityDefinition? GetById(string activityId);
}
