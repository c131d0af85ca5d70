/*
 * Tests prayer activation. The bonus must show up in calculated combat stats and go away again on
 * deactivation, and activation must fail when the player has no prayer points.
 */
using Solretec.Core.Combat;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Tests;

public class PrayerServiceTests
{
    private static readonly DateTime Now = new(2025, 1, 1, 12, 0, 0, DateTimeKind.Utc);

    private static PrayerService NewService() =>
        new(new PrayerDefinitionRepository(), new ConsumableDefinitionRepository(), new InventoryService());

    [Fact]
    public void ActivatedPrayerAddsItsBonusesAndDeactivateAllRemovesThem()
    {
        var player = new Player();
        player.CombatStats.Base.Defense = 50;
        var prayer = NewService();
        // A new player starts with no points, as the second test shows, so the altar visit is
        // needed before activation can succeed.
        prayer.PrayAtAltar(player);
        var calculator = new CombatStatsCalculator();

        Assert.True(prayer.ActivatePrayer(player, "stone_skin"));
        // stone_skin lifts base defense 50 to 55 through a combat stat modifier.
        Assert.Equal(55, calculator.Calculate(player.CombatStats, 1, Now).Defense);

        prayer.DeactivateAll(player);
        Assert.Empty(player.Prayer.ActivePrayerIds);
        Assert.Equal(50, calculator.Calculate(player.CombatStats, 1, Now).Defense);
    }

    [Fact]
    public void ActivationIsRefusedWithNoPoints()
    {
        var player = new Player();

        Assert.False(NewService().ActivatePrayer(player, "stone_skin"));
        Assert.Empty(player.Prayer.ActivePrayerIds);
        // A refused activation must leave no active prayer id and no modifier behind.
        Assert.Empty(player.CombatStats.Modifiers);
    }
}
