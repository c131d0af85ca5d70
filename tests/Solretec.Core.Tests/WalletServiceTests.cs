/*
 * Checks that spending more gold than the wallet holds fails and changes nothing, while spending
 * the exact balance succeeds.
 */
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Tests;

public class WalletServiceTests
{
    [Fact]
    public void SpendLargerThanWalletLeavesItUnchanged()
    {
        var player = new Player();
        var wallet = new WalletService();
        wallet.AddGold(player, 50);

        // One gold over the balance is refused.
        Assert.False(wallet.SpendGold(player, 51));
        Assert.Equal(50, player.Wallet.Gold);

        Assert.True(wallet.SpendGold(player, 50));
        Assert.Equal(0, player.Wallet.Gold);
    }
}
