/*
 * Player money: gold, gems, and other currencies keyed by id.
 */
namespace Solretec.Core.PlayerModel;

public sealed class Wallet
{
    public long Gold { get; set; }
    public long Gems { get; set; }
    public Dictionary<string, long> Currencies { get; set; } = new();
}
