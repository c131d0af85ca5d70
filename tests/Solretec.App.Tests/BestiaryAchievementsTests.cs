/*
 * Starts a melee fight with the field rat, ticks through ten minutes of game time, and checks what
 * the bestiary and Combat achievements show from the player's kill statistics: the kill count and
 * full opacity, one enemy discovered, and progress toward 1,000 kills.
 */
using Solretec.App.ViewModels;
using Solretec.Core.Combat;

namespace Solretec.App.Tests;

public class BestiaryAchievementsTests
{
    [Fact]
    public void AfterKillsTheBestiaryCountsThemAndAchievementsShowProgress()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        var bestiary = new BestiaryViewModel(game);
        var achievements = new AchievementsViewModel(game);
        var now = DateTime.UtcNow;
        game.Combat.StartCombat(player, "field_rat", PlayerCombatStyle.OffensiveMelee, now);

        // Each tick replays every attack and respawn due since the previous tick, so 600
        // one-second ticks cover ten minutes of fighting.
        for (var t = 1; t <= 600; t++)
            game.Tick(now.AddSeconds(t));

        var kills = player.Statistics.Combat.MonstersKilledByMonsterId["field_rat"];
        var rat = bestiary.Entries.Single(e => e.Name == "Field Rat");
        Assert.True(kills > 1);
        Assert.Equal($"{kills:N0} killed", rat.StatusText);
        Assert.Equal(1, rat.CardOpacity);
        Assert.Equal($"1 / {bestiary.Entries.Count} discovered", bestiary.SummaryText);

        var combat = achievements.Groups.Single(g => g.Title == "Combat").Achievements;
        Assert.True(combat.Single(a => a.Title == "First Blood").IsUnlocked);
        Assert.Equal($"{kills:N0} / 1,000", combat.Single(a => a.Title == "Monster Hunter").RelativeProgress);
    }
}
