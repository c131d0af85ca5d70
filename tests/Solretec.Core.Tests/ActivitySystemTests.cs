using Solretec.Core.Activities;
using Solretec.Core.Engine;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Tests;

public class ActivitySystemTests
{
    private static readonly DateTime Start = new(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Starts the activity as the game does and ticks the engine once a second for a minute.</summary>
    private static Player RunForAMinute(string activityId, Action<Player>? setup = null)
    {
        var engine = new GameEngine();
        var player = new Player { CreatedAt = Start };
        player.State.LastTickAt = Start;
        setup?.Invoke(player);
        Assert.True(new ActivityService(new ActivityDefinitionRepository()).StartActivity(player, activityId, Start));
        for (var second = 1; second <= 60; second++)
            engine.Tick(player, Start.AddSeconds(second));
        return player;
    }

    [Fact]
    public void LevelOneWoodcuttingForAMinuteYieldsLogsAndXp()
    {
        var player = RunForAMinute("pine_tree");

        // A pine tree takes 3 s and always gives one log and 10 XP: 20 actions in a minute.
        Assert.Equal(20, player.Inventory.Items.Single(i => i.ItemId == "pine_logs").Amount);
        Assert.Equal(200, player.Skills.All["woodcutting"].Experience);
    }

    [Fact]
    public void CraftingConsumesItsInputsAndStopsWhenTheyRunOut()
    {
        var player = RunForAMinute("copper_ring",
            p => p.Inventory.Items.Add(new ItemStack { ItemId = "copper_bar", Amount = 5 }));

        Assert.Equal(5, player.Inventory.Items.Single(i => i.ItemId == "copper_ring").Amount);
        Assert.DoesNotContain(player.Inventory.Items, i => i.ItemId == "copper_bar");
        Assert.Equal(50, player.Skills.All["crafting"].Experience);
        Assert.Null(player.State.CurrentActivityId);
    }

    [Fact]
    public void ATwoInputRecipeTakesNoInputWhenTheSecondRunsOut()
    {
        // A Devotion Draught takes one Sunleaf and two Bones: the bones last for two.
        var player = RunForAMinute("devotion_draught", p =>
        {
            p.Skills.All["alchemy"] = new SkillProgress { Level = 10 };
            p.Inventory.Items.Add(new ItemStack { ItemId = "sunleaf_herb", Amount = 5 });
            p.Inventory.Items.Add(new ItemStack { ItemId = "bones", Amount = 4 });
        });

        Assert.Equal(2, player.Inventory.Items.Single(i => i.ItemId == "devotion_draught").Amount);
        Assert.Equal(3, player.Inventory.Items.Single(i => i.ItemId == "sunleaf_herb").Amount);
        Assert.Null(player.State.CurrentActivityId);
    }
}
