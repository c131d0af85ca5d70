using Solretec.Core.Activities;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

public sealed class ActivityService
{
    private readonly IActivityDefinitionRepository _definitions;

    public ActivityService(IActivityDefinitionRepository definitions)
    {
        _definitions = definitions;
    }

    public bool StartActivity(Player player, string activityId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        IActivityDefinition? activity = _definitions.GetById(activityId);
        if (activity is null)
        {
            return false;
        }

        // A skill missing from the player's table is treated as level 1, so level-1 activities
        // stay startable.
        int skillLevel = player.Skills.All.TryGetValue(activity.SkillId, out var s) ? s.Level : 1;
        if (skillLevel < activity.RequiredLevel)
        {
            return false;
        }

        // LastTickAt is reset to the start time so progress is measured from now rather than from
        // an earlier activity.
        player.State.CurrentActivityId = activityId;
        player.State.LastTickAt = now;
        return true;
    }

    /// <summary>
    /// Chooses which tier of a tiered ingredient <paramref name="activityId"/> takes (Fletching); ActivitySystem reads it.
    /// </summary>
    public void SetIngredientTier(Player player, string activityId, string tierItemId)
    {
        player.IngredientTierSelections[activityId] = tierItemId;
    }

    public void StopActivity(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Only the activity id is cleared; LastTickAt keeps its old value until the next tick or start.
        player.State.CurrentActivityId = null;
    }
}
