/*
 * Removes combat modifiers, skill speed boosts and fire cap boosts whose expiry has passed on each
 * tick. Entries without an expiry are kept indefinitely.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Systems;

public sealed class ModifierCleanupSystem : IGameSystem
{
    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        player.CombatStats.Modifiers.RemoveAll(m =>
            m.ExpiresAt.HasValue && m.ExpiresAt.Value <= now);

        player.SkillSpeedBoosts.RemoveAll(b => b.ExpiresAt.HasValue && b.ExpiresAt.Value <= now);

        player.FireCapBoosts.RemoveAll(b => b.ExpiresAt.HasValue && b.ExpiresAt.Value <= now);
    }
}
