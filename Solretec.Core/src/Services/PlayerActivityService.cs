/*
 * Tracks a player's current activity id. Starting an activity sets both the start time and the
 * last tick time to the same moment.
 */
namespace Solretec.Core.Services;

using System;
using Solretec.Core.PlayerModel;

public sealed class PlayerActivityService
{
    public void StartActivity(Player player, string activityId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        player.State.CurrentActivityId = activityId;
        player.State.ActivityStartedAt = now;
        player.State.LastTickAt = now;
    }

    public void StopActivity(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Only the id is cleared; ActivityStartedAt and LastTickAt keep their old values.
        player.State.CurrentActivityId = null;
    }
}
