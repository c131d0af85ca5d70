/*
 * Starts and stops a player's thieving activity, using the definition repository to check that the
 * target exists and that the player's skill level is high enough, and refusing to start while the
 * player is stunned.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

public sealed class ThievingService
{
    private readonly IThievingDefinitionRepository _definitions;

    public ThievingService(IThievingDefinitionRepository definitions)
    {
        _definitions = definitions;
    }

    public bool StartThieving(Player player, string targetId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        var def = _definitions.GetById(targetId);
        if (def is null) return false;

        // A player with no entry for the target's skill counts as level 1, so a target with
        // RequiredLevel 5 is refused.
        var level = player.Skills.All.TryGetValue(def.SkillId, out var sp) ? sp.Level : 1;
        if (level < def.RequiredLevel) return false;
        if (now < player.State.StunUntil) return false;

        player.State.CurrentActivityId = targetId;
        player.State.ActivityStartedAt = now;
        player.State.LastTickAt = now;
        return true;
    }

    public void StopThieving(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Only the activity Id is cleared; the start and tick times keep their last values.
        player.State.CurrentActivityId = null;
    }
}
