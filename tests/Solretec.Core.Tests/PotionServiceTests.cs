/*
 * Tests potion drinking. One test drinks by hand and checks the stat bonus, then its removal by
 * the cleanup tick. The other lets the auto-potion system drink a potion that only grants an
 * experience bonus.
 */
using Solretec.Core.Combat;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;
using Solretec.Core.Systems;

namespace Solretec.Core.Tests;

public class PotionServiceTests
{
    /// <summary>
    /// A fixed UTC instant keeps every expiry comparison the same from run to run.
    /// </summary>
    private static readonly DateTime Now = new(2025, 1, 1, 12, 0, 0, DateTimeKind.Utc);

    // The content holds no potion without a stat boost, so that case gets its own definition.
    private sealed class XpPotionOnly : IPotionEffectRepository
    {
        /// <summary>
        /// The potion lasts five minutes, has an empty stat list and a 0.1 experience bonus, so it
        /// is active only through the player's experience boost time.
        /// </summary>
        public PotionEffectDef? GetById(string itemId) => itemId == "wisdom_potion"
            ? new PotionEffectDef(itemId, TimeSpan.FromMinutes(5), [], XpBonus: 0.1)
            : null;
    }

    [Fact]
    public void DrunkPotionBoostsStatsUntilItsDurationEnds()
    {
        var player = new Player();
        player.CombatStats.Base.AttackPower = 50;
        var inventory = new InventoryService();
        inventory.AddItem(player, "vigor_potion", 1);
        var potions = new PotionService(new PotionEffectRepository(), inventory);
        var calculator = new CombatStatsCalculator();

        Assert.True(potions.TryDrinkPotion(player, "vigor_potion", Now));
        // Four minutes in, the boost still applies, so base attack 50 becomes 55 under the
        // vigor_potion content definition.
        Assert.Equal(55, calculator.Calculate(player.CombatStats, 1, Now.AddMinutes(4)).AttackPower);

        // Ticking exactly five minutes after drinking clears every modifier, so the boost must end
        // no later than that instant.
        new ModifierCleanupSystem().Tick(player, Now.AddMinutes(5));
        Assert.Empty(player.CombatStats.Modifiers);
        Assert.Equal(50, calculator.Calculate(player.CombatStats, 1, Now.AddMinutes(5)).AttackPower);
    }

    [Fact]
    public void PotionWithoutBoostsIsNotDrunkAgainWhileActive()
    {
        var player = new Player();
        var inventory = new InventoryService();
        inventory.AddItem(player, "wisdom_potion", 2);
        // The repository only knows wisdom_potion, so no combat modifier can show that the potion
        // is active.
        var autoPotion = new AutoPotionSystem(new PotionService(new XpPotionOnly(), inventory), inventory);
        player.Combat.IsInCombat = true;
        player.AutoPotion.Enabled = true;
        player.AutoPotion.SelectedItemIds = ["wisdom_potion"];

        // The first tick drinks one of the two potions. The second tick, one minute later, still
        // falls inside the five-minute window and must not drink again.
        autoPotion.Tick(player, Now);
        autoPotion.Tick(player, Now.AddMinutes(1));

        Assert.Equal(1, inventory.GetQuantity(player, "wisdom_potion"));
        // The boost ends at drink time plus five minutes, taken from the first tick only.
        Assert.Equal(Now.AddMinutes(5), player.State.XpBoostUntil);
    }
}
