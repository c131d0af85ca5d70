/*
 * Computes a combat level from seven skill levels: a quarter of defence, hitpoints and half of
 * prayer, plus the largest of the melee, ranged or magic term, floored.
 */
using System;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Combat;

public static class CombatLevelCalculator
{
    public static int Calculate(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        int defence = GetLevel(player, "defence");
        int hitpoints = GetLevel(player, "hitpoints");
        int prayer = GetLevel(player, "prayer");
        int attack = GetLevel(player, "attack");
        int strength = GetLevel(player, "strength");
        int ranged = GetLevel(player, "ranged");
        int magic = GetLevel(player, "magic");

        double baseSkills = 0.25 * (defence + hitpoints + Math.Floor(prayer / 2.0));
        double melee = 0.325 * (attack + strength);
        double rangedTerm = 0.325 * Math.Floor(1.5 * ranged);
        double magicTerm = 0.325 * Math.Floor(1.5 * magic);
        // With every level at 1, this gives 0.5 plus a melee term of 0.65, so 1.15, which floors
        // to 1.
        double combatRaw = baseSkills + Math.Max(melee, Math.Max(rangedTerm, magicTerm));

        return (int)Math.Floor(combatRaw);
    }

    private static int GetLevel(Player player, string skillId)
    {
        // A skill missing from the player counts as level 1.
        return player.Skills.All.TryGetValue(skillId, out var s) ? s.Level : 1;
    }
}
