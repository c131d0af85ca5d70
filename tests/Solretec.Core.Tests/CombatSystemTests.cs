/*
 * Runs combat scenarios directly on GameEngine and CombatService, with no app layer. Fight builds
 * a player with hitpoints at level 10 and the last tick set to a fixed start, then applies any
 * setup. It then starts combat and ticks once, thirty seconds later, so every kill, drop, death or
 * contract payout in that span happens inside that single tick. Tests then read statistics,
 * skills, inventory and combat state, while handlers registered on the engine record events such
 * as a death or the end of auto-renew.
 */
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.Engine;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Tests;

public class CombatSystemTests
{
    /// <summary>
    /// A fixed UTC start makes elapsed time exact; setting LastTickAt to it makes the engine
    /// measure from here.
    /// </summary>
    private static readonly DateTime Start = new(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private readonly GameEngine _engine = new();
    /// <summary>
    /// xUnit makes a new instance for each test, so handlers registered on _engine do not carry
    /// over into other tests.
    /// </summary>
    private readonly CombatService _combat = new(new EnemyDefinitionRepository());

    private Player Fight(string enemyId, PlayerCombatStyle style, Action<Player>? setup = null, string? areaId = null)
    {
        var player = new Player();
        player.State.LastTickAt = Start;
        player.Skills.All["hitpoints"] = new SkillProgress { Level = 10 };
        setup?.Invoke(player);
        // Setup runs before StartCombat, so loot holds, equipment and contracts are already in
        // place when the fight begins.
        Assert.True(_combat.StartCombat(player, enemyId, style, Start, areaId));
        _engine.Tick(player, Start + TimeSpan.FromSeconds(30));
        return player;
    }

    [Fact]
    public void KillingTheWeakestEnemyPaysXpToTheStyleSkillAndDropsAndCountsTheKill()
    {
        // Finds a quest with a field_rat kill objective, to check that kills feed its counter.
        var quest = ContentDatabase.Quests.First(q => q.Objectives.Any(o => o.Type == QuestObjectiveType.KillEnemy && o.TargetId == "field_rat"));
        var objective = quest.Objectives.First(o => o.TargetId == "field_rat");

        var player = Fight("field_rat", PlayerCombatStyle.StrengthMelee);

        long kills = player.Statistics.Combat.MonstersKilledByMonsterId["field_rat"];
        Assert.True(kills > 0);
        // Each rat gives 12 strength XP under StrengthMelee, and none goes to attack, whose entry
        // is never created.
        Assert.Equal(kills * 12, player.Skills.All["strength"].Experience);
        Assert.False(player.Skills.All.ContainsKey("attack"));
        // One set of bones is expected per kill.
        Assert.Equal(kills, player.Inventory.Items.Single(i => i.ItemId == "bones").Amount);
        // The quest counter stops at the objective's required count: for example, 8 kills against
        // 5 required shows 5.
        Assert.Equal(Math.Min(kills, objective.RequiredCount), player.Progress.Quests[quest.Id].ObjectiveCounters[objective.Id]);
    }

    [Fact]
    public void AFightStartedWhileTheLastEnemyRespawnsBeginsAtOnce()
    {
        var player = Fight("field_rat", PlayerCombatStyle.StrengthMelee);
        // The restart comes one second after the first fight's thirty-second window.
        var restart = Start + TimeSpan.FromSeconds(31);
        // As after a boss kill: the next one would come two minutes later.
        player.Combat.EnemyRespawnAt = restart + TimeSpan.FromSeconds(120);
        long kills = player.Statistics.Combat.TotalMonstersKilled;

        // The fight should start at once despite the pending respawn time, so new kills show
        // within twenty seconds.
        Assert.True(_combat.StartCombat(player, "field_rat", PlayerCombatStyle.StrengthMelee, restart));
        _engine.Tick(player, restart + TimeSpan.FromSeconds(20));

        Assert.True(player.Statistics.Combat.TotalMonstersKilled > kills);
    }

    [Fact]
    public void FarTooStrongAnEnemyKillsThePlayerAndEndsTheFightAndTheLootHeldForIt()
    {
        var died = new List<PlayerDiedEvent>();
        // Registered before Fight so that the death during its single tick is captured.
        _engine.Register(new DelegateEventHandler<PlayerDiedEvent>((_, e) => died.Add(e)));

        var player = Fight("abyss_lurker", PlayerCombatStyle.OffensiveMelee, p =>
        {
            p.Skills.All["slayer"] = new SkillProgress { Level = 60 };
            // The hold begins before the fight, and two wyrm bones are already pending in it.
            DungeonLootHold.Begin(p);
            p.Combat.PendingLoot.Add(new() { ItemId = "wyrm_bones", Amount = 2 });
        });

        // Exactly one death event is raised, and it names the enemy.
        Assert.Equal("abyss_lurker", Assert.Single(died).EnemyId);
        Assert.False(player.Combat.IsInCombat);
        Assert.Equal(1, player.Statistics.Combat.PlayerDeaths);
        // A run that ends in death discards its held loot, and the hold ends with it.
        Assert.False(player.Combat.IsHoldingLoot);
        Assert.Empty(player.Combat.PendingLoot);
    }

    [Theory]
    [InlineData(PlayerCombatStyle.Ranged, "pine_bow")]
    [InlineData(PlayerCombatStyle.Magic, "pine_staff")]
    public void RangedWithoutAmmunitionAndMagicWithoutRunesDealNoDamage(PlayerCombatStyle style, string weaponId)
    {
        // A bow or staff is equipped with no ammunition or runes, so the rat keeps its full 3 hp.
        var player = Fight("field_rat", style, p => p.Equipment.Slots[EquipmentSlot.Weapon] = weaponId);

        Assert.Equal(3, player.Combat.CurrentEnemyHp);
        Assert.Equal(0, player.Statistics.Combat.TotalDamageDealt);
    }

    [Fact]
    public void MagicOutOfRunesForTheSelectedSpellSwitchesToTheCheapestWindSpell()
    {
        var player = Fight("field_rat", PlayerCombatStyle.Magic, p =>
        {
            p.Equipment.Slots[EquipmentSlot.Weapon] = "pine_staff";
            p.Inventory.Items.Add(new ItemStack { ItemId = "wind_rune", Amount = 100 });
            // Ember Bolt is selected while only wind runes are held. The engine is expected to
            // switch to wind_bolt and spend some of those runes.
            p.Combat.SelectedSpellId = "ember_bolt";
        });

        Assert.Equal("wind_bolt", player.Combat.SelectedSpellId);
        Assert.True(player.Inventory.Items.Single(i => i.ItemId == "wind_rune").Amount < 100);
    }

    [Fact]
    public void LootGoesToTheOverflowWhenTheBagIsFullAndToThePendingLootDuringAHold()
    {
        // A capacity of 0 leaves no room, so drops go to CombatOverflow.
        var full = Fight("field_rat", PlayerCombatStyle.OffensiveMelee, p => p.Inventory.Capacity = 0);
        Assert.Contains(full.CombatOverflow, s => s.ItemId == "bones");

        // During a hold, drops go to PendingLoot and the inventory stays empty.
        var holding = Fight("field_rat", PlayerCombatStyle.OffensiveMelee, DungeonLootHold.Begin);
        Assert.Contains(holding.Combat.PendingLoot, s => s.ItemId == "bones");
        Assert.Empty(holding.Inventory.Items);
    }

    [Fact]
    public void AHuntingContractPaysOnItsFiftiethKillAndRenewsUntilTheBaitRunsOut()
    {
        var hunting = new HuntingService();
        var player = Fight("ember_wolf", PlayerCombatStyle.OffensiveMelee, p =>
        {
            // A strong player kills ember wolves quickly. The count starts at 49, so the first
            // kill completes the contract.
            p.Skills.All["hitpoints"] = new SkillProgress { Level = 99 };
            p.CombatStats.Base.AttackPower = 500;
            // The six chickens are the contract's bait; the test expects none left after the
            // fight's renewals.
            p.Inventory.Items.Add(new ItemStack { ItemId = "emberroost_chicken", Amount = 6 });
            Assert.True(hunting.StartContract(p, "ember_hills"));
            hunting.SetAutoRenew(p, true);
            p.Hunting.KillsInContract = 49;
        }, "ember_hills");

        Assert.Equal(1, player.Statistics.Hunting.ContractsCompleted);
        // The reward is 50 kills at 30 gold each, which is 1500.
        Assert.Equal(50 * 30, player.Hunting.LastRewardGold);
        Assert.True(player.Wallet.Gold >= 50 * 30);
        Assert.NotNull(player.Hunting.LastRewardItemId);
        Assert.Equal(2, player.Inventory.Items.Single(i => i.ItemId == "artisan_cloth").Amount);
        Assert.DoesNotContain(player.Inventory.Items, i => i.ItemId == "emberroost_chicken");
        // On completion the contract renews for the same area, with its kill count reset to 0.
        Assert.Equal(("ember_hills", 0), (player.Hunting.TargetAreaId, player.Hunting.KillsInContract));

        var stopped = new List<HuntingAutoRenewStoppedEvent>();
        _engine.Register(new DelegateEventHandler<HuntingAutoRenewStoppedEvent>((_, e) => stopped.Add(e)));
        // Back at 49 with the bait gone, the next completion cannot renew. The stopped event fires
        // and the target area clears.
        player.Hunting.KillsInContract = 49;
        _engine.Tick(player, Start + TimeSpan.FromMinutes(15));

        Assert.Equal("ember_hills", Assert.Single(stopped).AreaId);
        Assert.Null(player.Hunting.TargetAreaId);
    }
}
