/*
 * Saves a player holding woodcutting XP, oak logs and gold, then loads it back through a new
 * GameService on the same TempPaths. It compares the JSON of the skills, inventory and wallet on
 * both sides.
 */
using System.Text.Json;

namespace Solretec.App.Tests;

public class GameServiceTests
{
    [Fact]
    public async Task SavedPlayerLoadsBackWithSameSkillsInventoryAndGold()
    {
        var paths = new TempPaths();
        var game = new GameService(paths);
        var player = game.CreatePlayer("Ann");
        game.Skills.AddExperience(player, "woodcutting", 5000, DateTime.UtcNow);
        game.Inventory.AddItem(player, "oak_logs", 7);
        game.Wallet.AddGold(player, 1234);
        await game.SaveAsync();

        var loaded = new GameService(paths).LoadPlayers().Single();

        Assert.Equal(Json(player.Skills), Json(loaded.Skills));
        Assert.Equal(Json(player.Inventory), Json(loaded.Inventory));
        Assert.Equal(Json(player.Wallet), Json(loaded.Wallet));
    }

    /// <summary>
    /// Comparing serialized JSON checks every serialized field without needing equality members on
    /// those types.
    /// </summary>
    private static string Json(object value) => JsonSerializer.Serialize(value);
}
