using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Events;

/// <summary>
/// Applies the penalty when a thieving target catches the player:
/// <list type="bullet">
///   <item><description>A stun of the target's <c>StunSeconds</c>, written to <c>State.StunUntil</c>
///   by assignment. An equipped thieving cape may skip the stun (<c>StunSkipChance</c>) and shortens
///   its duration (<c>StunDurationReduction</c>).</description></item>
///   <item><description>A health drain based on the target's required level, floored at 1 health.
///   A player at 0 or less health is first restored to 10 × hitpoints level.</description></item>
/// </list>
/// </summary>
public sealed class ThievingCaughtHandler : IGameEventHandler<ThievingCaughtEvent>
{
    private readonly ISkillCapeDefinitionRepository _skillCapes;

    public ThievingCaughtHandler(ISkillCapeDefinitionRepository skillCapes)
    {
        _skillCapes = skillCapes;
    }

    private SkillCapeDef? GetEquippedCape(Player player)
    {
        var capeItemId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Cloak);
        if (capeItemId is null) return null;

        var def = _skillCapes.GetByItemId(capeItemId);
        return def is not null && def.SkillIds.Contains("thieving") ? def : null;
    }

    /// <summary>
    /// Health lost by a caught thief before the 1-health floor: <c>requiredLevel / 5 + 5</c>.
    /// </summary>
    public static int HealthDrain(int requiredLevel)
    {
        // Integer division: level 24 gives 4 + 5 = 9, and level 30 gives 11.
        return requiredLevel / 5 + 5;
    }

    /// <summary>
    /// This is built once per process from ContentDatabase, and ToDictionary throws if two targets
    /// share an id.
    /// </summary>
    private static readonly Dictionary<string, (int RequiredLevel, int StunSeconds)> s_targets =
        ContentDatabase.ThievingTargets.ToDictionary(
            t => t.Id, t => (t.RequiredLevel, t.StunSeconds));

    public void Handle(Player player, ThievingCaughtEvent e)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(e);

        // Unknown target ids are ignored entirely, so neither the stun nor the health drain is
        // applied.
        if (!s_targets.TryGetValue(e.TargetId, out var target)) return;

        // A thieving cape may skip the stun entirely; otherwise its reduction shortens the
        // assigned duration.
        var cape = GetEquippedCape(player);
        // The random number is drawn only when a cape with a positive skip chance is worn.
        // NextDouble is in [0, 1), so a skip chance of 1 or more always skips.
        if (cape is null || cape.StunSkipChance <= 0d || _rng.NextDouble() >= cape.StunSkipChance)
        {
            // For example, a 10 s stun with a 0.25 reduction lasts 7.5 s.
            var stunDurationSeconds = target.StunSeconds * (1d - (cape?.StunDurationReduction ?? 0d));
            player.State.StunUntil = DateTime.UtcNow + TimeSpan.FromSeconds(stunDurationSeconds);
        }

        if (player.Combat.CurrentHealth <= 0)
        {
            // For example, hitpoints level 7 restores 70 health. With no hitpoints skill the
            // restored health is 10.
            var maxHp = (player.Skills.All.TryGetValue("hitpoints", out var hp) ? hp.Level : 1) * 10;
            player.Combat.CurrentHealth = maxHp;
        }
        // For example, a drain of 11 on 5 health leaves 1.
        player.Combat.CurrentHealth = Math.Max(1, player.Combat.CurrentHealth - HealthDrain(target.RequiredLevel));
    }

    private readonly Random _rng = new();
}
