using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Adds and spends the player's gold. It raises no events: every caller queues its own
/// GoldGainedEvent or GoldSpentEvent.
/// </summary>
public sealed class WalletService
{
    public void AddGold(Player player, long amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        player.Wallet.Gold += amount;
    }

    /// <summary>
    /// Returns false, leaving the gold unchanged, when the wallet holds less than
    /// <paramref name="amount"/>.
    /// </summary>
    public bool SpendGold(Player player, long amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (player.Wallet.Gold < amount) return false;

        player.Wallet.Gold -= amount;
        return true;
    }
}
