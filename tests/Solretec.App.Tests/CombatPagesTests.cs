using Solretec.App.ViewModels;
using Solretec.Core.PlayerModel;

namespace Solretec.App.Tests;

public class CombatPagesTests
{
    [Fact]
    public void FightStartsCombatAndTicksBringAKill()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        var page = new CombatViewModel(game);
        var now = DateTime.UtcNow;

        page.EnemyCards.First(c => c.Name == "Field Rat").FightCommand.Execute(null);

        Assert.True(player.Combat.IsInCombat);
        Assert.Equal("field_rat", player.Combat.CurrentEnemyId);
        for (var s = 1; s <= 120 && player.Statistics.Combat.TotalMonstersKilled == 0; s++)
            game.Tick(now.AddSeconds(s));
        Assert.True(player.Statistics.Combat.TotalMonstersKilled > 0);
        Assert.True(player.Skills.All["attack"].Experience > 0);
    }

    [Fact]
    public void LockedEnemyAndLockedDungeonCannotBeFought()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        var lurker = new CombatViewModel(game).EnemyCards.First(c => c.Name == "Abyss Lurker");
        var boss = new DungeonsViewModel(game, _ => { }).Dungeons.Single().Boss;

        Assert.True(lurker.IsLocked);
        lurker.FightCommand.Execute(null);
        Assert.True(boss.IsLocked);
        boss.EnterCommand.Execute(null);

        Assert.False(player.Combat.IsInCombat);
        Assert.False(player.Combat.IsHoldingLoot);
    }

    [Fact]
    public void DungeonRunEndsOnCompletePageWhoseClaimMovesHeldLootIntoInventory()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        player.Skills.All["slayer"] = new SkillProgress { Level = 60 };
        player.Skills.All["hitpoints"] = new SkillProgress { Level = 99 };
        player.CombatStats.Base.AttackPower = 100_000;
        player.CombatStats.Base.Defense = 100_000;
        ViewModelBase? shown = null;
        var dungeons = new DungeonsViewModel(game, page => shown = page);
        var now = DateTime.UtcNow;

        dungeons.Dungeons.Single().Boss.EnterCommand.Execute(null);
        for (var s = 1; s <= 60 && shown is null; s++)
            game.Tick(now.AddSeconds(s));

        var complete = Assert.IsType<DungeonCompleteViewModel>(shown);
        Assert.False(player.Combat.IsInCombat);
        Assert.Equal(0, game.Inventory.GetQuantity(player, "wyrm_bones"));
        Assert.Contains(complete.Drops, d => d.Name == "Wyrm Bones");
        complete.CloseCommand.Execute(null);
        Assert.True(game.Inventory.GetQuantity(player, "wyrm_bones") >= 2);
        Assert.True(player.Wallet.Gold >= 500);
        Assert.Empty(player.Combat.PendingLoot);
        Assert.Same(dungeons, shown);
    }

    [Fact]
    public void FightOnTheCombatPageDeliversTheLootOfARunLeftUnclaimedAndItsOwn()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        player.Skills.All["slayer"] = new SkillProgress { Level = 60 };
        player.Skills.All["hitpoints"] = new SkillProgress { Level = 99 };
        player.CombatStats.Base.AttackPower = 100_000;
        player.CombatStats.Base.Defense = 100_000;
        ViewModelBase? shown = null;
        var now = DateTime.UtcNow;
        new DungeonsViewModel(game, page => shown = page).Dungeons.Single().Boss.EnterCommand.Execute(null);
        for (var s = 1; s <= 60 && shown is null; s++)
            game.Tick(now.AddSeconds(s));
        Assert.IsType<DungeonCompleteViewModel>(shown);

        // The player leaves the complete page without Claim and fights on the Combat page.
        new CombatViewModel(game).EnemyCards.First(c => c.Name == "Field Rat").FightCommand.Execute(null);
        for (var s = 61; s <= 180 && player.Statistics.Combat.TotalMonstersKilled < 2; s++)
            game.Tick(now.AddSeconds(s));

        Assert.True(game.Inventory.GetQuantity(player, "wyrm_bones") >= 2);
        Assert.True(game.Inventory.GetQuantity(player, "bones") >= 1);
        Assert.False(player.Combat.IsHoldingLoot);
    }

    [Fact]
    public void OverflowItemIsClaimedOnlyWhenTheBagHasRoom()
    {
        var game = new GameService(new TempPaths());
        var player = game.CreatePlayer("Ann");
        game.Inventory.AddToOverflow(player, "bones", 3);
        player.Inventory.Capacity = 0;
        var page = new DungeonsViewModel(game, _ => { });

        page.OverflowItems.Single().ClaimCommand.Execute(null);
        Assert.True(page.HasOverflow);

        player.Inventory.Capacity = Inventory.BaseCapacity;
        page.OverflowItems.Single().ClaimCommand.Execute(null);
        Assert.Equal(3, game.Inventory.GetQuantity(player, "bones"));
        Assert.False(page.HasOverflow);
    }

    [Fact]
    public void ArenaTogglesChangeTheStatusLine()
    {
        var page = new CombatArenaViewModel();
        var idle = page.StatusText;

        page.ToggleActionButton(0);
        page.ToggleTargetButton(2);
        Assert.Equal("Actions: 1 · Targets: 3 · Reactions: none", page.StatusText);

        page.ToggleActionButton(0);
        page.ToggleTargetButton(2);
        Assert.Equal(idle, page.StatusText);
    }
}
