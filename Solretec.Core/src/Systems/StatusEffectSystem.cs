/*
 * Applies every status effect's damage for each tick interval that has come due since its
 * NextTickAt, catching up several ticks if needed, but never lowers health below 1. Effects whose
 * expiry has passed are then removed.
 */
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Systems;

public sealed class StatusEffectSystem : IGameSystem
{
    private const int MinHealthFromStatusEffects = 1;

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (player.StatusEffects.Count == 0)
            return;

        foreach (PlayerStatusEffect effect in player.StatusEffects)
        {
            // Ticks scheduled at or after ExpiresAt never fire.
            while (now >= effect.NextTickAt && effect.NextTickAt < effect.ExpiresAt)
            {
                // For example, at 5 health a 10-damage tick applies 4 and leaves 1, and at 1
                // health nothing is applied and no event is raised.
                int eligible = Math.Max(0, player.Combat.CurrentHealth - MinHealthFromStatusEffects);
                int applied = Math.Min(effect.DamagePerTick, eligible);

                if (applied > 0)
                {
                    player.Combat.CurrentHealth -= applied;
                    player.Events.Add(new DamageTakenEvent(player.Id, effect.SourceId, applied));
                }

                // NextTickAt advances whether or not any damage was dealt.
                effect.NextTickAt += effect.TickInterval;
            }
        }

        player.StatusEffects.RemoveAll(e => now >= e.ExpiresAt);
    }
}
